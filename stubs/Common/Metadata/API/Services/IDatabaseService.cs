// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata.API.Services): the host's
// service that runs SQL on the company database.
using System.Collections.Generic;

namespace PrilaDex.Common.Metadata.API.Services
{
    public interface IDatabaseService
    {
        IEnumerable<T> SqlQuery1<T>(string sql, params object[] parameters);

        int ExecuteSqlCommand(string sql, params object[] parameters);
    }
}
