/*
 * Contract for filled-in declarations. It exposes a deferred IQueryable of card index rows and
 * reads one or many declarations and their attachments. It deletes an e-declaration by CIdentifier
 * and a JPK report by Guid, each returning an IResult. It also finds confirmed declaration ids for
 * a type and period and saves an e-declaration status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.Tools;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Filled-in declarations: lists, attachments, confirmed ones, e-declaration and JPK files.
    /// </summary>
    public interface IDeclarationsRepository
    {
        IQueryable<DeclarationsCardIndexDTO> ReadAll<T>();

        IEnumerable<DeclarationDTO> ReadDeclarations(ICollection<int> declarationsIds);

        DeclarationDTO ReadDeclaration(int declarationId);

        IList<DeclarationAttachmentDTO> ReadDeclarationAttachments(int declarationId);

        IResult DeleteEDeclaration(CIdentifier identifier);

        IResult DeleteJPKRaport(Guid guid, bool ignoreCancellingErrors);

        int GetLastConfirmedDeclarationId(DeclarationType declarationType, DateTime period);

        int GetIdConfirmedDeclarationForTimePeriod(DeclarationType declarationType, DateTime period);

        /// <summary>
        /// The status is passed as a plain int, not an enum.
        /// </summary>
        void SaveEDeclarationStatus(int declarationId, int declarationState);
    }
}
