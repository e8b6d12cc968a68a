// Stand-in for the maker's shared framework (PrilaDex.Common.SQL.DAL): registration of EF6
// command interceptors.
using System.Data.Entity.Infrastructure.Interception;

namespace PrilaDex.Common.SQL.DAL
{
    public static class DbInterceptions
    {
        public static void Add(IDbInterceptor interceptor)
        {
            DbInterception.Add(interceptor);
        }
    }
}
