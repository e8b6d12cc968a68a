// Stand-in for the maker's shared framework (PrilaDex.App.Interfaces): the host's generator of
// untyped queries over a table whose fields are known only at run time.
using System.Linq;

namespace PrilaDex.App.Interfaces.DynamicDataAccess
{
    public interface IDynamicQueryGenerator
    {
        IQueryable CreateQuery(string schemaName, string className, IDynamicPropertyData[] properties);
    }
}
