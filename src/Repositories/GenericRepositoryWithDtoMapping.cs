/*
 * Exposes a repository over DTOs by mapping them to and from database entities with AutoMapper,
 * wrapping an entity repository for key lookups and writes. Read opens its own database context
 * and projects entities to DTOs inside the query, so the filter and ordering, written against the
 * DTO, run on the projected query. Every other method maps the DTO to an entity, delegates to the
 * wrapped repository and, where a result is returned, maps the entity back to a DTO.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Factories;
using System.Data.Entity;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class GenericRepositoryWithDtoMapping<TDto, TEntity> : IGenericRepository<TDto>
        where TDto : class
        where TEntity : class
    {
        private readonly IGenericRepository<TEntity> _repository;
        private readonly IMapper _mapper;

        public GenericRepositoryWithDtoMapping(IGenericRepository<TEntity> repository, IFactory<IMapper> mapperFactory)
        {
            _repository = repository;
            // The mapper is taken from the factory once, at construction, and reused by every
            // call.
            _mapper = mapperFactory.Get();
        }

        /// <summary>
        /// Pobranie listy obiektów z przefiltrowaniem.
        /// </summary>
        /// <param name="filter">filtr</param>
        /// <param name="orderBy">sortowanie</param>
        /// <returns>zwraca wybrane pola z pola wszystkie jeśli nie wybrano</returns>
        public virtual List<TDto> Read(Expression<Func<TDto, bool>> filter = null, Func<IQueryable<TDto>, IOrderedQueryable<TDto>> orderBy = null)
        {
            using (var context = new FkApiDbContext())
            {
                // ProjectTo builds the DTO shape from the mapping configuration inside the query,
                // so the DTO filter becomes part of the database query rather than a filter over
                // loaded entities.
                var query = context.Set<TEntity>().ProjectTo<TDto>(_mapper.ConfigurationProvider);

                if (filter != null)
                {
                    query = query.Where(filter);
                }

                // The results are materialized with ToList while the context is still open, before
                // the using block disposes it.
                return orderBy != null ? orderBy(query).ToList() : query.ToList();
            }
        }

        public virtual TDto ReadByPK(params object[] keyValues)
        {
            var entity = _repository.ReadByPK(keyValues);

            // A missing key yields null instead of passing null to the mapper.
            if (entity == null)
                return null;

            return _mapper.Map<TDto>(entity);
        }

        public virtual TDto Create(TDto entity)
        {
            var entityDb = _mapper.Map<TEntity>(entity);
            entityDb = _repository.Create(entityDb);
            // Mapping back from the returned entity lets the caller see values the wrapped
            // repository set on the entity.
            entity = _mapper.Map<TDto>(entityDb);
            return entity;
        }

        public virtual void DeleteByPK(params object[] keyValues)
        {
            _repository.DeleteByPK(keyValues);
        }

        public virtual void Delete(TDto entity)
        {
            var entityDb = _mapper.Map<TEntity>(entity);
            _repository.Delete(entityDb);
        }

        public virtual TDto Update(TDto entity)
        {
            var entityDb = _mapper.Map<TEntity>(entity);
            entityDb = _repository.Update(entityDb);
            entity = _mapper.Map<TDto>(entityDb);

            return entity;
        }
    }
}
