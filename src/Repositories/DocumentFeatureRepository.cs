/*
 * Reads the features attached to a document and inserts new ones. Reads go through an untracked
 * Entity Framework query projected to DocumentFeaturesDTO with AutoMapper. Inserts call the
 * fk_cechy_dok_INSERT stored procedure with parameters built by a private helper, and each call
 * uses its own context.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces.Factories;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class DocumentFeatureRepository : IDocumentFeatureRepository
    {
        private readonly IMapper _mapper;

        public DocumentFeatureRepository(IFactory<IMapper> mapperFactory)
        {
            _mapper = mapperFactory.Get();
        }

        public IList<DocumentFeaturesDTO> ReadDocumentFeatures(DocumentDTO documentsDTO)
        {
            using (var context = new FkApiDbContext())
            {
                // Features belong to a document when their Ojciec equals the document's Id within
                // the same YearId.
                return context.DocumentFeatures?.AsNoTracking()
                            .Where(d => d.RokId == documentsDTO.YearId && d.Ojciec == documentsDTO.Id)
                            .ProjectTo<DocumentFeaturesDTO>(_mapper.ConfigurationProvider).ToList();
            }
        }

        public void CreateDocumentFeature(DocumentFeaturesDTO documentFeature)
        {
            // The EXEC text names its parameters, so they bind by name, and the order of the
            // helper's array does not need to match this order.
            var procedure = @"EXEC [FK].[fk_cechy_dok_INSERT] 
                             @rokId, @rodzaj, @zrodlo, @ojciec, @typ, @wartosc";

            var parameters = CreateSqlParametersForInsertDocumentFeatures(documentFeature);
            using (var context = new FkApiDbContext())
                context.Database.ExecuteSqlCommand(procedure, parameters);
        }

        private SqlParameter[] CreateSqlParametersForInsertDocumentFeatures(DocumentFeaturesDTO documentFeatures)
        {
            // The source is always sent as 0, typed as long.
            long source = 0;
            return new SqlParameter[]
            {
                new SqlParameter("@rokId", documentFeatures.YearId),
                new SqlParameter("@rodzaj", documentFeatures.Kind),
                new SqlParameter("@zrodlo", source),
                new SqlParameter("@typ", documentFeatures.Type),
                new SqlParameter("@ojciec", documentFeatures.Parent),
                new SqlParameter("@wartosc", documentFeatures.Value)
            };
        }
    }
}
