// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata.API.Services): runs SQL on
// the company database; the caller of the DAL hands it in.
using System.Collections.Generic;

namespace PrilaDex.Common.Metadata.API.Services
{
    public interface IDatabaseService
    {
        IEnumerable<T> SqlQuery<T>(string sql, params object[] parameters);
        IEnumerable<T> SqlQuery1<T>(string sql, params object[] parameters);

        int ExecuteSqlCommand(string sql, params object[] parameters);
    }
}
