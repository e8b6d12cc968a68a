// Stand-in for the maker's shared framework (PrilaDex.App.Interfaces): a context that carries the
// parameters of a dynamic query.
using System.Collections.Generic;
using System.Data.Common;

namespace PrilaDex.App.Interfaces.DynamicDataAccess
{
    public interface IDynamicDbBase
    {
        IEnumerable<DbParameter> Parameters { get; }
    }
}
