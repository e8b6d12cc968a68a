/*
 * Declares CRUD for any class entity type. Read filters with an optional expression and an
 * optional ordering, both defaulting to null. The primary key calls take their key values as a
 * params array, so a composite key is passed as several values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Reads and writes the rows of one entity type.
    /// </summary>
    public interface IGenericRepository<TEntity> where TEntity : class
    {
        List<TEntity> Read(Expression<Func<TEntity, bool>> filter = null, Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> orderBy = null);

        TEntity ReadByPK(params object[] keyValues);

        TEntity Create(TEntity entity);

        void DeleteByPK(params object[] keyValues);

        void Delete(TEntity entity);

        TEntity Update(TEntity entity);
    }
}
