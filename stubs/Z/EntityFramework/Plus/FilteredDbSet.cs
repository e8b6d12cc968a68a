// Stand-in for Z.EntityFramework.Plus (not served here): a context's set with its query filters
// applied; queries on it run through EF's own provider.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;

namespace Z.EntityFramework.Plus
{
    public class FilteredDbSet<T> : DbSet<T>, IQueryable<T>, IDbAsyncEnumerable<T> where T : class
    {
        private readonly IQueryable<T> _query;

        public FilteredDbSet(IQueryable<T> query)
        {
            _query = query;
        }

        Type IQueryable.ElementType => _query.ElementType;

        Expression IQueryable.Expression => _query.Expression;

        IQueryProvider IQueryable.Provider => _query.Provider;

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return _query.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _query.GetEnumerator();
        }

        IDbAsyncEnumerator<T> IDbAsyncEnumerable<T>.GetAsyncEnumerator()
        {
            return ((IDbAsyncEnumerable<T>)_query).GetAsyncEnumerator();
        }

        IDbAsyncEnumerator IDbAsyncEnumerable.GetAsyncEnumerator()
        {
            return ((IDbAsyncEnumerable)_query).GetAsyncEnumerator();
        }

        public override DbQuery<T> AsNoTracking()
        {
            return new FilteredDbSet<T>(_query.AsNoTracking());
        }

        public override string ToString()
        {
            return _query.ToString();
        }
    }
}
