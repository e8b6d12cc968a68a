// Stand-in for the maker's shared framework (PrilaDex.Common.SQL.DAL): the EF6 base context of
// the program's databases, reduced to what the DAL calls.
using System.Data.Entity;
using System.Data.SqlClient;

namespace PrilaDex.Common.SQL.DAL
{
    /// <summary>
    /// A context on a SqlConnection built from the connection string that the hosting program sets
    /// at start (or one that the caller gives).
    /// </summary>
    public class BaseDbContext : DbContext
    {
        /// <summary>Connection string of the company database, set by the host at start.</summary>
        public static string ConnectionString { get; set; }

        /// <summary>Command timeout in seconds that SetExecuteCommandTimeout applies.</summary>
        public static int CommandTimeout { get; set; } = 600;

        public BaseDbContext() : this(null)
        {
        }

        public BaseDbContext(string connectionString) : this(connectionString, true)
        {
        }

        public BaseDbContext(string connectionString, bool contextOwnsConnection)
            : base(new SqlConnection(connectionString ?? ConnectionString), contextOwnsConnection)
        {
        }

        public void SetExecuteCommandTimeout()
        {
            Database.CommandTimeout = CommandTimeout;
        }
    }
}
