/*
 * Reads, updates and deletes declarations in FK.DEKLZES through FkApiDbContext, stored procedures,
 * raw SQL and an injected IDatabaseService. It forwards e-declaration and JPK document removal to
 * ClientFacade. Most methods open and dispose a context within the call. ReadAll hands back a
 * query over a context it does not dispose, and ReadDeclarations is an iterator whose context
 * lives only while it is being enumerated. ReadDeclaration is an explicit IDeclarationsRepository
 * implementation, reachable only through that interface.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Tools;
using PrilaDex.JPK.ApplicationLayer.Domain;
using PrilaDex.JPK.ApplicationLayer.Interface;
using Lorvomex.Common.Defs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using PrilaDex.CommonDocuments.Client;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class DeclarationsRepository : IDeclarationsRepository, IDeclarationRepository
    {
        private readonly IDatabaseService databaseService;
        public DeclarationsRepository(IDatabaseService databaseService)
        {
            this.databaseService = databaseService;
        }
        public bool ExistsDeclarationForPeriod(int declarationType, string declarationPeriod)
        {
            // Convert.ToDateTime parses the period with the current culture and throws
            // FormatException on text it cannot read. The result is true only when the procedure's
            // first int is positive; with no rows, FirstOrDefault gives 0 and so false.
            return (databaseService.SqlQuery1<int>("[FK].[ExistsDeclarationForPeriod] @declarationType, @declarationPeriod",
                new System.Data.SqlClient.SqlParameter("@declarationType", declarationType),
                new System.Data.SqlClient.SqlParameter("@declarationPeriod", Convert.ToDateTime(declarationPeriod))).FirstOrDefault()) > 0;
        }
        /// <summary>
        /// The returned query keeps its context open, so the caller can enumerate it after this
        /// method ends.
        /// </summary>
        public IQueryable<DeclarationsCardIndexDTO> ReadAll<T>()
        {
            return new FkApiDbContext().Set<DeclarationsCardIndexDTO>();
        }
        public Declaration GetDeclaration(int declarationId)
        {
            // The SQL text comes from SqlResources. The result is null when no row comes back, and
            // SingleOrDefault throws when more than one does.
            using (var context = new FkApiDbContext())
                return context.Database.SqlQuery<Declaration>(SqlResources.GetDeclaration,
                    new System.Data.SqlClient.SqlParameter("declarationId", declarationId)).SingleOrDefault();
        }
        public void DeleteDeclaration(int declarationId)
        {
            using (var context = new FkApiDbContext())
                context.Database.ExecuteSqlCommand("[FK].[Declaration_Delete] @id",
                    new System.Data.SqlClient.SqlParameter("id", declarationId));
        }
        public IEnumerable<DeclarationDTO> ReadDeclarations(ICollection<int> declarationsIds)
        {
            using (var ctx = new FkApiDbContext())
            {
                // Entity Framework turns Contains into an IN list, and an empty collection matches
                // no rows. Because this is an iterator, nothing runs and no context exists until
                // the first MoveNext. The context is disposed when enumeration ends or the
                // enumerator is disposed, and the ids are read only at that time.
                var query = ctx.Set<DeclarationDTO>().Where(d => declarationsIds.Contains(d.Id));
                foreach (var dek in query)
                {
                    yield return dek;
                }
            }
        }
        public void UpdateDeclarationJPKGuid(int idDeklZest, Guid uniqueId)
        {
            using (var context = new FkApiDbContext())
                context.Database.ExecuteSqlCommand("[FK].[UpdateDEKLZES_JPKGuid] @idDeklZes, @jpkuid",
                    new System.Data.SqlClient.SqlParameter("@idDeklZes", idDeklZest),
                    new System.Data.SqlClient.SqlParameter("@jpkuid", uniqueId));
        }

        #region Implementacja IDeclarationsRepository

        #region Public Methods
        DeclarationDTO IDeclarationsRepository.ReadDeclaration(int declarationId)
        {
            DeclarationDTO declarationDTO = null;
            using (var context = new FkApiDbContext())
            {
                // The result is null when no declaration has the id.
                declarationDTO = context.Declarations.Where(d => d.Id == declarationId).FirstOrDefault();
            }
            return declarationDTO;
        }

        public IList<DeclarationAttachmentDTO> ReadDeclarationAttachments(int declarationId)
        {
            using (var context = new FkApiDbContext())
            {
                // Attachments are the declarations whose parentDeklZes equals the given id, joined
                // to their pattern for type and version and ordered by id. The list is empty when
                // there are none.
                return context.Database.SqlQuery<DeclarationAttachmentDTO>(
                    @"SELECT dz.id as [DeclarationId], d.typDekl as [DeclarationType], d.wzor as [DeclarationVersion] FROM [FK].[DEKLZES] dz INNER JOIN [FK].[DEKL] d ON dz.idDekl = d.idx WHERE dz.parentDeklZes = @parentDeklZes ORDER BY dz.id",
                    new System.Data.SqlClient.SqlParameter("@parentDeklZes", declarationId)).ToList();
            }
        }

        public IResult DeleteEDeclaration(CIdentifier identifier)
        {
            // No database work happens here; the deletion is left entirely to ClientFacade and its
            // result is returned as is.
            return ClientFacade.DeleteDeclaration(identifier);
        }

        public IResult DeleteJPKRaport(Guid guid, bool ignoreCancellingErrors)
        {
            // Removal is delegated to ClientFacade.RemoveDocument by the document guid.
            return ClientFacade.RemoveDocument(guid, true);
        }

        public int GetLastConfirmedDeclarationId(DeclarationType declarationType, DateTime period)
        {
            using (var context = new FkApiDbContext())
            {
                // The status filter uses >=, so any status numerically at or above Confirmed
                // counts. The ordering picks the latest period not after the given one and, within
                // it, the highest id. With no match, FirstOrDefault gives 0.
                return context.Database.SqlQuery<int>(
                    "SELECT id FROM FK.DEKLZES WHERE typdekl = @declarationType AND okres <= @period AND stan >= @declarationStatus ORDER BY okres DESC, id DESC",
                    new System.Data.SqlClient.SqlParameter("@declarationType", declarationType),
                    new System.Data.SqlClient.SqlParameter("@declarationStatus", DeclarationStatus.Confirmed),
                    new System.Data.SqlClient.SqlParameter("@period", period)).FirstOrDefault();
            }
        }

        public int GetIdConfirmedDeclarationForTimePeriod(DeclarationType declarationType, DateTime period)
        {
            using (var context = new FkApiDbContext())
            {
                // Same as GetLastConfirmedDeclarationId, but the period must match exactly, so
                // among several confirmed declarations for that period the highest id wins. The
                // result is 0 when none matches.
                return context.Database.SqlQuery<int>(
                    "SELECT id FROM FK.DEKLZES WHERE typdekl = @declarationType AND okres = @period AND stan >= @declarationStatus ORDER BY okres DESC, id DESC",
                    new System.Data.SqlClient.SqlParameter("@declarationType", declarationType),
                    new System.Data.SqlClient.SqlParameter("@declarationStatus", DeclarationStatus.Confirmed),
                    new System.Data.SqlClient.SqlParameter("@period", period)).FirstOrDefault();
            }
        }

        /// <summary>
        /// Ustawia wartość statusu e-Deklaracji dla wskazanej deklaracji
        /// </summary>
        /// <param name="declarationId">Id Deklaracji</param>
        /// <param name="declarationState"><see cref="EDeclarationState"/></param>
        public void SaveEDeclarationStatus(int declarationId, int declarationState)
        {
            // An id with no DEKLZES row updates nothing and raises no error.
            string sql = "UPDATE [FK].[DEKLZES] SET [StatusEdeklaracji] = @statusEdeklaracji WHERE Id = @Id";

            using (var context = new FkApiDbContext())
            {
                context.Database.ExecuteSqlCommand(
                    sql,
                    new System.Data.SqlClient.SqlParameter("@statusEdeklaracji", declarationState),
                    new System.Data.SqlClient.SqlParameter("@Id", declarationId));
            }
        }




        #endregion Public Methods
        #endregion
    }
}
