/*
 * Brings local accounting data into KSeF card index DTOs in memory. It fills each DTO's booking
 * template id and name, looked up by NIP, kind and type, and its registration number, built from a
 * matching local document. ApplyLocalData runs the template pass and then the registration pass on
 * chosen subsets, while RefreshRegistrationNumbers runs only the registration pass on every DTO.
 * The registration pass matches documents by GUID first and, for DTOs left unmatched, by KSeF
 * number, marking those matches ToDelete. The boolean results report whether any DTO changed, and
 * UpdateLocalData writes the GUIDs of ToDelete DTOs onto documents.
 */
using Lorvomex.Business.Cloud.Interfaces.Enums;
using Lorvomex.Business.Cloud.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Forte.Common.DAL;
using Lorvomex.Business.Cloud.Interfaces.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Helpers;
using Lorvomex.PL.Common.eArchive.DTO;
using PrilaDex.FK.Api.DAL.Consts;
using PrilaDex.FK.Api.DAL.Entities;
using Microsoft.Extensions.Logging;
using PrilaDex.Common.Tools;
using System.Threading;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Pobranie i aktualizacja lokalnych danych dla DTO BRAK z KSeF
    /// </summary>
    public class KSeFCardIndexLocalDataRepository : IKSeFCardIndexLocalDataRepository
    {
        private readonly IFkEvidenceNumbers _fkEvidenceNumbers;
        private readonly IBookingTemplateRepository _bookingTemplateRepository;
        private readonly IDocumentRepository _documentRepository;
        private readonly ILogger<KSeFCardIndexLocalDataRepository> _logger;

        public KSeFCardIndexLocalDataRepository(IFkEvidenceNumbers fkEvidenceNumbers, IBookingTemplateRepository bookingTemplateRepository, IDocumentRepository documentRepository, ILogger<KSeFCardIndexLocalDataRepository> logger)
        {
            _fkEvidenceNumbers = fkEvidenceNumbers;
            _bookingTemplateRepository = bookingTemplateRepository;
            _documentRepository = documentRepository;
            _logger = logger;
        }

        public bool ApplyLocalData(IEnumerable<KSeFCardIndexDTO> dtos, CancellationToken cancellationToken)
        {
            // A null or empty input counts as no change.
            if (dtos == null || !dtos.Any())
            {
                return false;
            }

            var isAnyTemplateApplied = ApplyLocalDataTemplates(dtos, cancellationToken);

            // All three subsets are built with ToList before any registration number is applied,
            // so they reflect the state on entry. A DTO can fall into more than one subset and is
            // then checked again, for example one flagged ToDelete that has an empty registration
            // number.
            var dtosToCheck = dtos.Where(x => string.IsNullOrEmpty(x.RegistrationNumber)).ToList();

            // These are DTOs that already have a number but whose download bits lack the FK bit,
            // so their number is checked again; for example, bits equal to 0 give 0 after the
            // mask.
            var dtosWithoutDocumentNumberInAll = dtos.Where(x => !string.IsNullOrEmpty(x.RegistrationNumber) && (x.DownloadedByModulesBits & ((int)KSeFDownloadProgress.FK)) == 0).ToList();

            var dtosToDelete = dtos.Where(x => (x.LocalFlags & KSeFCardIndexDTOLocalFlags.ToDelete) > 0).ToList();

            var isAnyRegistrationNumberApplied = ApplyLocalDataRegistrationNumbers(dtosToCheck, cancellationToken);
            isAnyRegistrationNumberApplied |= ApplyLocalDataRegistrationNumbers(dtosWithoutDocumentNumberInAll, cancellationToken);
            isAnyRegistrationNumberApplied |= ApplyLocalDataRegistrationNumbers(dtosToDelete, cancellationToken);

            // True if either pass changed at least one DTO.
            return isAnyTemplateApplied || isAnyRegistrationNumberApplied;
        }
        public bool RefreshRegistrationNumbers(IEnumerable<KSeFCardIndexDTO> dtos)
        {
            if (dtos == null || !dtos.Any())
            {
                return false;
            }

            var dtosList = dtos.ToList();

            // Passing CancellationToken.None means this refresh always runs to the end.
            return ApplyLocalDataRegistrationNumbers(dtosList, CancellationToken.None);
        }

        public IEnumerable<Guid> UpdateLocalData(IEnumerable<KSeFCardIndexDTO> dtos)
        {
            if (dtos == null || !dtos.Any())
            {
                return Enumerable.Empty<Guid>();
            }

            // Pairs the KSeF number with the GUID of each DTO flagged ToDelete; all other DTOs are
            // ignored.
            var documentData = dtos.Where(x => (x.LocalFlags & KSeFCardIndexDTOLocalFlags.ToDelete) > 0)
                .Select(x => (x.DocumentNumberKSeF, x.Guid))
                .ToList();

            if (documentData.Any())
            {
                try
                {
                    _documentRepository.UpdateGuidEarchInDocuments(documentData);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Błąd w {0}: {1}", nameof(UpdateLocalData), ex.GetAllMessages());
                    // The error is logged and then rethrown wrapped, with the original kept as the
                    // inner exception, so the caller still sees the failure.
                    throw new InvalidOperationException($"Błąd w UpdateLocalData", ex);
                }
            }

            // Returns the GUIDs that were passed to the update, or an empty list when no DTO is
            // flagged.
            return documentData.Select(dto => dto.Guid).ToList();
        }
        private bool ApplyLocalDataTemplates(IEnumerable<KSeFCardIndexDTO> dtos, CancellationToken cancellationToken)
        {
            var isAnyTemplateApplied = false;
            var totalCount = dtos.Count();
            // Works in packs of 2000. For example, 4500 DTOs give offsets 0, 2000 and 4000 and
            // packs of 2000, 2000 and 500, and the results are OR-ed so the method returns true if
            // any pack changed a DTO. The input is enumerated again for each pack through Skip and
            // Take.
            for (var offset = 0; offset < totalCount; offset += 2000)
            {
                var dtosPart = dtos.Skip(offset).Take(2000).ToList();

                isAnyTemplateApplied |= ApplyLocalDataTemplatesPack(dtosPart, cancellationToken);
            }

            return isAnyTemplateApplied;
        }

        private bool ApplyLocalDataTemplatesPack(IEnumerable<KSeFCardIndexDTO> dtos, CancellationToken cancellationToken)
        {
            var isAnyTemplateApplied = false;

            // Distinct (NIP, kind, type) keys let the templates for a whole pack be read in one
            // call.
            var documentData = dtos.Select(dto => (KSeFCardIndexDTOHelper.GetNip(dto), KSeFCardIndexDTOHelper.GetKind(dto), KSeFCardIndexDTOHelper.GetType(dto)))
                .Distinct();

            var bookingTemplates = _bookingTemplateRepository.ReadTemplateIdsAndNames(documentData);

            foreach (var dto in dtos)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    // On cancellation the pack reports false, whatever it changed earlier.
                    return false;
                }

                var kind = KSeFCardIndexDTOHelper.GetKind(dto);
                var type = KSeFCardIndexDTOHelper.GetType(dto);
                var nip = KSeFCardIndexDTOHelper.GetNip(dto);
                // When no key matches, FirstOrDefault yields a default pair whose name is null,
                // which is treated below as no template found.
                var bookingTemplate = bookingTemplates.FirstOrDefault(t => t.Key.Item1 == nip && t.Key.Item2 == kind && t.Key.Item3 == type).Value;

                var templateFound = !string.IsNullOrEmpty(bookingTemplate.Item2);
                // A DTO is changed only when it differs from the lookup. If no template is found
                // but the DTO has a name, the name and id are cleared. If a template is found but
                // the name differs (ordinal comparison) or the id differs, both are overwritten;
                // for example, DTO "A"/5 against found "A"/6 ends up as "A"/6.
                if ((!templateFound && !string.IsNullOrEmpty(dto.TemplateName))
                    || (templateFound && (!string.Equals(dto.TemplateName, bookingTemplate.Item2, StringComparison.Ordinal) || dto.TemplateId != bookingTemplate.Item1)))
                {
                    if (templateFound)
                    {
                        dto.TemplateName = bookingTemplate.Item2;
                        dto.TemplateId = bookingTemplate.Item1;
                    }
                    else
                    {
                        dto.TemplateName = null;
                        dto.TemplateId = null;
                    }
                    isAnyTemplateApplied = true;
                }
            }

            return isAnyTemplateApplied;
        }
        private bool ApplyLocalDataRegistrationNumbers(IList<KSeFCardIndexDTO> dtosToCheck, CancellationToken cancellationToken)
        {
            bool isAnyRegistrationNumberApplied = false;
            if (!dtosToCheck.Any())
            {
                return isAnyRegistrationNumberApplied;
            }

            // Collects DTOs that no document matched by GUID, for the KSeF-number pass.
            var dtosToDeleteNotLoaded = new List<KSeFCardIndexDTO>();

            // Chunks of SqlLimits.MaxSqlQueryParameters keep the number of values per query within
            // that limit.
            for (int offset = 0; offset < dtosToCheck.Count; offset += SqlLimits.MaxSqlQueryParameters)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return false;
                }
                var dtosPart = dtosToCheck.Skip(offset).Take(SqlLimits.MaxSqlQueryParameters).ToList();

                var documentGuids = dtosPart.Select(x => x.Guid).ToList();
                // This is the GUID pass. The query selects documents whose GuidEarch is in the
                // chunk, and each DTO takes the document with its own GUID. The default flags are
                // None, so a match clears the DTO's flags.
                if (LoadDocumentsAndApplyRegistrationNumberToDtos(dtosPart, dk => documentGuids.Contains(dk.GuidEarch.Value), dto => x => x.GuidEarch == dto.Guid, dtosToDeleteNotLoaded))
                {
                    isAnyRegistrationNumberApplied = true;
                }
            }

            // Only DTOs that are still unmatched and have a KSeF number go on to the second pass.
            var dtosWithKseFNumber = dtosToDeleteNotLoaded.Where(x => !string.IsNullOrEmpty(x.DocumentNumberKSeF)).ToList();

            for (int offset = 0; offset < dtosWithKseFNumber.Count; offset += SqlLimits.MaxSqlQueryParameters)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return false;
                }
                var dtosPart = dtosWithKseFNumber.Skip(offset).Take(SqlLimits.MaxSqlQueryParameters).ToList();
                var documentsKseFNumbers = dtosPart.Where(x => !string.IsNullOrEmpty(x.DocumentNumberKSeF)).Select(x => x.DocumentNumberKSeF).ToList();
                // No list is passed because no further pass follows. A document matched by KSeF
                // number sets the DTO's flags to ToDelete.
                if (LoadDocumentsAndApplyRegistrationNumberToDtos(dtosPart, dk => documentsKseFNumbers.Contains(dk.NumerKsef), dto => x => x.NumerKsef == dto.DocumentNumberKSeF, null, KSeFCardIndexDTOLocalFlags.ToDelete))
                {
                    isAnyRegistrationNumberApplied = true;
                }
            }

            return isAnyRegistrationNumberApplied;
        }
        /// <summary>
        /// Loads the documents selected by queryFilter in one query, then gives each DTO the first
        /// loaded document that satisfies docPredicate(dto). docPredicate takes a DTO and returns
        /// the in-memory test for it. Returns true if any DTO's number or flags were set or
        /// cleared.
        /// </summary>
        private bool LoadDocumentsAndApplyRegistrationNumberToDtos(IList<KSeFCardIndexDTO> dtosToCheck,
            System.Linq.Expressions.Expression<Func<Dokumenty, bool>> queryFilter,
            Func<KSeFCardIndexDTO, Func<Dokumenty, bool>> docPredicate,
            List<KSeFCardIndexDTO> dtosDocumentNotLoaded,
            KSeFCardIndexDTOLocalFlags localFlagsToSet = KSeFCardIndexDTOLocalFlags.None
            )
        {
            var isAnyRegistrationNumberApplied = false;

            using (var context = new FkApiDbContext())
            {
                // queryFilter is an expression, so Entity Framework translates it into SQL, and
                // Contains on the list becomes an IN list.
                var documents = context.Documents
                    .Where(queryFilter)
                    .ToList();

                foreach (var dto in dtosToCheck)
                {
                    var document = documents.FirstOrDefault(docPredicate(dto));
                    if (document != null)
                    {
                        isAnyRegistrationNumberApplied = true;
                        // The registration number is built from Skrot, Numer and Dataokr. Dataokr
                        // must hold a value, or .Value throws.
                        dto.RegistrationNumber = _fkEvidenceNumbers.GetNumerEwidencyjny(document.Skrot, document.Numer, document.Dataokr.Value);
                        dto.LocalFlags = localFlagsToSet;
                    }
                    else
                    {
                        // Clearing a stale number or stale flags counts as a change only when
                        // something was actually set.
                        if (!string.IsNullOrEmpty(dto.RegistrationNumber) || dto.LocalFlags != KSeFCardIndexDTOLocalFlags.None)
                        {
                            isAnyRegistrationNumberApplied = true;
                            dto.RegistrationNumber = null;
                            dto.LocalFlags = KSeFCardIndexDTOLocalFlags.None;
                        }

                        // A null list means the caller does not need the DTOs left unmatched.
                        if (dtosDocumentNotLoaded != null)
                        {
                            dtosDocumentNotLoaded.Add(dto);
                        }
                    }
                }
            }

            return isAnyRegistrationNumberApplied;
        }
    }
}
