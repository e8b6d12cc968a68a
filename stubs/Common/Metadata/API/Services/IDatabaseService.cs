// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata.API.Services): runs SQL on
// the company database; the caller of the DAL hands it in.
using System.Collections.Generic;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>
    /// Runs SQL text or a stored procedure call with its parameters on the company database.
    /// </summary>
    public interface IDatabaseService
    {
        /// <summary>The single value (first column of the first row) that the query returns.</summary>
        T SqlQuery<T>(string sql, params object[] parameters);

        /// <summary>The rows that the query returns.</summary>
        IEnumerable<T> SqlQuery1<T>(string sql, params object[] parameters);

        void ExecuteSqlCommand(string sql, params object[] parameters);
    }
}
