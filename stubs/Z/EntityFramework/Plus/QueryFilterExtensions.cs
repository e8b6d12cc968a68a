// Stand-in for Z.EntityFramework.Plus (not served here): query filters of one context. A filter
// on T narrows every later query of that context's DbSet<T> properties; filters stack as AND.
using System;
using System.Data.Entity;
using System.Linq;

namespace Z.EntityFramework.Plus
{
    public static class QueryFilterExtensions
    {
        public static void Filter<T>(this DbContext context, Func<IQueryable<T>, IQueryable<T>> queryFilter) where T : class
        {
            foreach (var property in context.GetType().GetProperties())
            {
                if (property.PropertyType == typeof(DbSet<T>) && property.CanWrite)
                {
                    var current = (IQueryable<T>)property.GetValue(context) ?? context.Set<T>();
                    property.SetValue(context, new FilteredDbSet<T>(queryFilter(current)));
                }
            }
        }
    }
}
