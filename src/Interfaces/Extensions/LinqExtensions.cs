using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using LinqKit;

namespace PrilaDex.FK.Api.Interfaces.Extensions
{
    /// <summary>
    /// LINQ helpers: a sequence cut into batches, and a left outer join of two queries that
    /// Entity Framework translates (a group join whose empty groups give one default inner item).
    /// </summary>
    public static class LinqExtensions
    {
        /// <summary>
        /// The items in order, in lists of batchSize items; the last list holds the rest.
        /// </summary>
        public static IEnumerable<List<T>> Batch<T>(this IEnumerable<T> source, int batchSize)
        {
            var batch = new List<T>(batchSize);
            foreach (var item in source)
            {
                batch.Add(item);
                if (batch.Count == batchSize)
                {
                    yield return batch;
                    batch = new List<T>(batchSize);
                }
            }

            if (batch.Count > 0)
            {
                yield return batch;
            }
        }

        /// <summary>
        /// Each outer item with each inner item of the same key, or with null (the default) when
        /// it has none.
        /// </summary>
        public static IQueryable<TResult> LeftJoin<TOuter, TInner, TKey, TResult>(
            this IQueryable<TOuter> outer,
            IQueryable<TInner> inner,
            Expression<Func<TOuter, TKey>> outerKeySelector,
            Expression<Func<TInner, TKey>> innerKeySelector,
            Expression<Func<TOuter, TInner, TResult>> resultSelector)
        {
            Expression<Func<JoinedGroup<TOuter, TInner>, TInner, TResult>> selector = (group, item) => resultSelector.Invoke(group.Outer, item);

            return outer
                .GroupJoin(inner, outerKeySelector, innerKeySelector, (o, items) => new JoinedGroup<TOuter, TInner> { Outer = o, Items = items })
                .SelectMany(group => group.Items.DefaultIfEmpty(), selector.Expand());
        }

        /// <summary>
        /// An outer item with the inner items of its key.
        /// </summary>
        private class JoinedGroup<TOuter, TInner>
        {
            public TOuter Outer { get; set; }
            public IEnumerable<TInner> Items { get; set; }
        }
    }
}
