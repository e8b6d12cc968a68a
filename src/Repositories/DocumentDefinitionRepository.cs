/*
 * Reads document definitions from FkApiDbContext and projects the rows to DocumentDefinitionDTO
 * through the AutoMapper configuration, filtered by year, activity or pattern as each method
 * needs. It also lists the names of definition operations granted to a user, using a raw SQL query
 * over the permission tables. Each method opens and disposes its own context and runs its query
 * untracked, so callers get detached DTOs and no state is shared between calls.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces.Factories;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class DocumentDefinitionRepository : IDocumentDefinitionRepository
    {
        private readonly IMapper _mapper;

        public DocumentDefinitionRepository(IFactory<IMapper> mapperFactory)
        {
            // The mapper is taken from the factory once, and its ConfigurationProvider is reused
            // by every projection below.
            _mapper = mapperFactory.Get();
        }
        public IList<DocumentDefinitionDTO> ReadAllDocumentDefinitions()
        {
            using (var context = new FkApiDbContext())
            {
                // ProjectTo builds the SELECT from the mapping, and ToList runs it before the
                // context is disposed by the using block.
                return context.DocumentDefinitions.AsNoTracking().ProjectTo<DocumentDefinitionDTO>(_mapper.ConfigurationProvider).ToList();
            }
        }

        public IList<DocumentDefinitionDTO> ReadDocumentDefinitions(short yearId)
        {
            using (var context = new FkApiDbContext())
            {
                return context.DocumentDefinitions.AsNoTracking().Where(d => d.RokId == yearId).ProjectTo<DocumentDefinitionDTO>(_mapper.ConfigurationProvider).ToList();
            }
        }

        public DocumentDefinitionDTO ReadDocumentDefinition(short yearId, string documentShortcut, DocumentPattern documentPattern)
        {
            using (var context = new FkApiDbContext())
            {
                // Matches on year, shortcut and pattern; the enum is cast to short to compare with
                // the stored column, and FirstOrDefault gives null when no row matches.
                return context.DocumentDefinitions.AsNoTracking().Where(d => d.RokId == yearId && d.DSkrot == documentShortcut && d.DWzor == (short)documentPattern).ProjectTo<DocumentDefinitionDTO>(_mapper.ConfigurationProvider).FirstOrDefault();
            }
        }

        public IList<DocumentDefinitionDTO> ReadActiveDocumentDefinitions(short yearId)
        {
            using (var context = new FkApiDbContext())
            {
                // Only rows with DAktywny equal to 1 count as active.
                return context.DocumentDefinitions.AsNoTracking().Where(d => d.RokId == yearId && d.DAktywny == 1).ProjectTo<DocumentDefinitionDTO>(_mapper.ConfigurationProvider).ToList();
            }
        }

        public IList<DocumentDefinitionDTO> ReadActiveSimpleDocumentDefinitions(short yearId)
        {
            using (var context = new FkApiDbContext())
            {
                // Same filter as the active query, with DWzor additionally required to equal 1.
                return context.DocumentDefinitions.AsNoTracking().Where(d => d.RokId == yearId && d.DAktywny == 1 && d.DWzor == 1).ProjectTo<DocumentDefinitionDTO>(_mapper.ConfigurationProvider).ToList();
            }
        }

        public IList<string> ReadDocumentDefinitionsForUser(int userId)
        {
            using (var context = new FkApiDbContext())
            {
                // The user id is bound through a SqlParameter rather than joined into the SQL
                // text; DISTINCT keeps each operation name once even when several permission rows
                // grant it.
                return context.Database.SqlQuery<string>(@"SELECT DISTINCT o.[Name]
							FROM [SSCommon].[STEffPerm] p
							JOIN [SSCommon].[STEKOperations] o ON o.[OperationId] = p.[OperId]
							JOIN [SSCommon].[STElementKinds] k ON o.[ElementKindId] = k.[ElementKindId] 
							WHERE k.[Owner] = 'FKF' AND k.[Shortcut] = 'DDF' AND p.[UserId] = @userId", new SqlParameter("@userId", userId)).ToList();
            }
        }
    }
}
