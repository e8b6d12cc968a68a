// Stand-in for the maker's shared framework (PrilaDex.Database.Interfaces): where the open company
// database is.
namespace PrilaDex.Database.Interfaces
{
    public class DatabaseInfo
    {
        /// <summary>The SQL Server instance.</summary>
        public string Location { get; set; }

        public string DatabaseName { get; set; }
    }
}
