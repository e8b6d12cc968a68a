/*
 * Declares access to EDP entries as EDPEntryDTO, either one at a time by int id or in bulk.
 * Several calls take a subquery string that selects the entries to summarise, count or delete. The
 * declaration calls filter by a date range, with a flag that decides whether buffered entries
 * count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Enums;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// EDP entries (FK.TABEXC) and the entries that qualify for declarations.
    /// </summary>
    public interface IEDPEntriesRepository
    {
        EDPEntryDTO Get(int id);

        int ReadSettlementDocument(int rokId, int dokId);

        SummaryDTO ReadSummaryFor(string subquery);

        int ReadRegistriesCountFor(string subquery);

        IQueryable<EDPEntryDTO> ReadAll<T>();

        void Delete(int id);

        void Delete(string subquery);

        void Create(EDPEntryDTO item);

        void Update(EDPEntryDTO item);

        void Create(IList<EDPEntryDTO> edpEntries);

        IEnumerable<EDPEntryBasicForDeclaration> ReadEDPEntriesForDeclarationFieldInPeriod(int declarationId, int declarationField, DateTime begin, DateTime end, bool includeBuffer);

        /// <summary>
        /// Has no return value: the amount comes back through the ref parameter.
        /// </summary>
        void ReadEDPEntriesValueForDeclarationFieldInPeriod(int declarationId, int declarationField, DateTime begin, DateTime end, bool includeBuffer, ref double amount);

        /// <summary>
        /// Also takes a declaration source, and hands back both an entry id and an amount through
        /// ref parameters.
        /// </summary>
        void FindEDPEntriesForDeclarationFieldInPeriod(int declarationId, int declarationField, DateTime begin, DateTime end, bool includeBuffer, int declarationSource, ref int edpEntryId, ref double amount);

        IEnumerable<EDPEntryForDeclaration> ReadEDPEntriesForCategoryInPeriod(EDPCategory category, DateTime begin, DateTime end);

        IList<EDPEntryForExchangeRateDifferenceDTO> ReadEdpEntriesForExchangeRateDifferences(string periodFrom, string periodTo, bool includeBuffer);
    }
}
