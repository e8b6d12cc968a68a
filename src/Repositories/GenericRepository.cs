/*
 * Gives create, read, update and delete operations for any entity class through an Entity
 * Framework context of type FkApiDbContext. Each public method opens its own context, does its
 * work and disposes the context before returning. Write methods call SaveChanges inside that
 * context, so no tracked state is kept between calls and returned entities are no longer tracked.
 * Update and delete accept entities from elsewhere by attaching them to the new context first. All
 * methods are virtual, so a derived repository can replace single operations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class GenericRepository<TEntity>
        : IGenericRepository<TEntity>
        where TEntity : class
    {
        /// <summary>
        /// Applies the filter as a Where, then the caller's ordering, and runs ToList inside the
        /// context so rows are loaded before it is disposed; with neither argument every row of the
        /// table is returned.
        /// </summary>
        public virtual List<TEntity> Read(System.Linq.Expressions.Expression<Func<TEntity, bool>> filter = null, Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> orderBy = null)
        {
            using (var dbContext = new FkApiDbContext())
            {
                IQueryable<TEntity> q = dbContext.Set<TEntity>();

                if (filter != null)
                {
                    q = q.Where(filter);
                }

                if (orderBy != null)
                {
                    return (orderBy(q)).ToList();
                }

                return q.ToList();
            }
        }

        /// <summary>
        /// Find takes key values in the order of the entity's key properties, e.g. ReadByPK(10, 2)
        /// for a composite key of two parts, and returns null when no row matches.
        /// </summary>
        public virtual TEntity ReadByPK(params object[] keyValues)
        {
            using (var dbContext = new FkApiDbContext())
            {
                return dbContext.Set<TEntity>().Find(keyValues);
            }
        }

        public virtual TEntity Create(TEntity entity)
        {
            using (var dbContext = new FkApiDbContext())
            {
                // Add returns the instance it was given; after SaveChanges, store-generated keys
                // are filled in on that same object.
                var createdEntity = dbContext.Set<TEntity>().Add(entity);
                dbContext.SaveChanges();
                return createdEntity;
            }
        }

        public virtual List<TEntity> Create(IEnumerable<TEntity> entities)
        {
            using (var dbContext = new FkApiDbContext())
            {
                // ToList captures the added entities before saving; an empty sequence adds nothing
                // and returns an empty list.
                var createdEntities = dbContext.Set<TEntity>().AddRange(entities).ToList();
                dbContext.SaveChanges();
                return createdEntities;
            }
        }

        public virtual void DeleteByPK(params object[] keyValues)
        {
            using (var dbContext = new FkApiDbContext())
            {
                // A key with no matching row is ignored without raising an error.
                TEntity entityToDelete = dbContext.Set<TEntity>().Find(keyValues);

                if (entityToDelete != null)
                {
                    // Delete opens its own context, attaches the entity found here and saves the
                    // removal there.
                    Delete(entityToDelete);
                    dbContext.SaveChanges();
                }
            }
        }

        public virtual void Delete(TEntity entity)
        {
            using (var dbContext = new FkApiDbContext())
            {
                var dbSet = dbContext.Set<TEntity>();

                // Remove requires an entity tracked by this context, so an entity from another,
                // already disposed context is attached first as Unchanged.
                if (dbContext.Entry(entity).State == System.Data.Entity.EntityState.Detached)
                {
                    dbSet.Attach(entity);
                }

                dbSet.Remove(entity);
                dbContext.SaveChanges();
            }
        }

        public virtual void Delete(IEnumerable<TEntity> entities)
        {
            using (var dbContext = new FkApiDbContext())
            {
                var dbSet = dbContext.Set<TEntity>();

                foreach (var entity in entities)
                {
                    if (dbContext.Entry(entity).State == System.Data.Entity.EntityState.Detached)
                    {
                        dbSet.Attach(entity);
                    }

                    dbSet.Remove(entity);
                }

                // One SaveChanges sends every removal in the batch together; an empty sequence
                // saves nothing.
                dbContext.SaveChanges();
            }
        }

        public virtual TEntity Update(TEntity entity)
        {
            using (var dbContext = new FkApiDbContext())
            {
                var dbSet = dbContext.Set<TEntity>();
                var entry = dbContext.Entry(entity);

                if (entry.State == System.Data.Entity.EntityState.Detached)
                {
                    dbSet.Attach(entity);
                }

                // Marking the entry Modified makes SaveChanges write every mapped property, not
                // only changed ones, so the caller must pass a fully populated entity or unset
                // properties overwrite stored values.
                entry.State = System.Data.Entity.EntityState.Modified;
                dbContext.SaveChanges();
                return entry.Entity;
            }
        }

        public virtual List<TEntity> Update(IEnumerable<TEntity> entities)
        {
            using (var dbContext = new FkApiDbContext())
            {
                var dbSet = dbContext.Set<TEntity>();
                var entryEntities = new List<TEntity>();

                foreach (var entity in entities)
                {
                    var entry = dbContext.Entry(entity);

                    if (entry.State == System.Data.Entity.EntityState.Detached)
                    {
                        dbSet.Attach(entity);
                    }

                    entry.State = System.Data.Entity.EntityState.Modified;
                    entryEntities.Add(entry.Entity);
                }

                // All updates go in one SaveChanges; the returned list holds the same instances in
                // input order.
                dbContext.SaveChanges();

                return entryEntities;
            }
        }
    }
}
