/*
 * Reads booking templates (item-based source documents) and maps them to DTOs, either one by year
 * and id, as a short list for a year, or by bulk lookup from (tax number, kind, type) keys through
 * the reconciliation bindings table. Each public method opens and disposes its own FkApiDbContext
 * and reads with AsNoTracking. The only shared state is the mapper and logger set in the
 * constructor. Full DTOs all go through BuildBookingTemplateDTO, so they resolve names the same
 * way. The two bulk methods query keys in batches, then recheck each returned row against the
 * exact key in memory.
 */
using AutoMapper;
using LinqKit;
using Microsoft.Extensions.Logging;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.DAL.Consts;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Extensions;
using PrilaDex.FK.Api.Interfaces.Factories;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Common.Tools;
using Lorvomex.PL.Common.eArchive.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Holds no per-call state, so one instance can serve several calls in turn.
    /// </summary>
    public class BookingTemplateRepository : IBookingTemplateRepository
    {
        private readonly IMapper _mapper;
        private readonly ILogger<BookingTemplateRepository> _logger;

        /// <summary>
        /// The display name comes from the matched name row; when none was found it falls back to
        /// abbreviation, a space, then content, e.g. Skrot "FZ" and Tresc "Zakup" give "FZ Zakup".
        /// Accounting records and VAT registers are mapped with AutoMapper from the loaded
        /// navigation collections, so callers must load them first.
        /// </summary>
        private BookingTemplateDTO BuildBookingTemplateDTO(Dokumenty wzorzec, NazwaWzorcaLubZnacznika nazwaWzorcaLubZnacznika)
        {
            return new BookingTemplateDTO
            {
                Id = wzorzec.Id,
                Pattern = (DocumentPattern)wzorzec.Wzorzec,
                Name = nazwaWzorcaLubZnacznika == null ? wzorzec.Skrot + " " + wzorzec.Tresc : nazwaWzorcaLubZnacznika.Nazwa,
                DocumentType = wzorzec.Skrot,
                Description = wzorzec.Tresc,
                Marker = wzorzec.Znacznik,
                VatRegisters = _mapper.Map<List<BusinessLayer.DTO.VatRegisterDTO>>(wzorzec.RejestryVat),
                AccountingRecords = _mapper.Map<List<BusinessLayer.DTO.AccountingRecordDTO>>(wzorzec.Zapisy)
            };
        }

        public BookingTemplateRepository(IFactory<IMapper> mapperFactory, ILogger<BookingTemplateRepository> logger)
        {
            // The mapper is fetched from the factory once here and reused by every call.
            this._mapper = mapperFactory.Get();
            this._logger = logger;
        }

        /// <summary>
        /// Returns null when no item-based document with this id exists in the given year. A
        /// document from another source or year is treated as not found.
        /// </summary>
        public BookingTemplateDTO ReadTemplate(int rokId, int templateId)
        {
            using (var context = new FkApiDbContext())
            {
                // The include path loads the entries, their features and each feature's type,
                // which BuildBookingTemplateDTO maps into AccountingRecords.
                var wzorzec = context.Documents.AsNoTracking().Include("Zapisy.Cechy.TypCechy").FirstOrDefault(dk => dk.RokId == rokId && dk.Zrodlo == (int)DocumentSource.DokumentPozycyjny && dk.Id == templateId);

                if (wzorzec == null)
                {
                    return null;
                }

                // The name is keyed by the document's TemplateId, not its own Id. A missing name
                // row is passed as null, which selects the fallback name.
                var nazwaWzorcaLubZnacznika = context.TemplateOrTagNames.AsNoTracking().FirstOrDefault(a => a.Super == (int)DescriptionsSuper.SchematyDekretowDlaDokumentowPozycyjnych && a.Id == wzorzec.TemplateId);

                return this.BuildBookingTemplateDTO(wzorzec, nazwaWzorcaLubZnacznika);
            }
        }

        /// <summary>
        /// Only rows from the name group of posting schemes for item-based documents are joined.
        /// Unlike BuildBookingTemplateDTO, Name has no fallback and takes the joined Nazwa as is.
        /// </summary>
        public IEnumerable<BookingTemplateShortDTO> ReadTemplatesShort(int rokId, bool kSeFOnly, bool withErrors = false)
        {
            using (var context = new FkApiDbContext())
            {
                var docs = context.Documents.AsNoTracking().Where(dk => dk.RokId == rokId && dk.Zrodlo == (int)DocumentSource.DokumentPozycyjny);

                // With withErrors, every document with a non-negative error count is returned.
                // Otherwise only those with zero errors are. A negative count is excluded either
                // way.
                if (withErrors)
                {
                    docs = docs.Where(dk => dk.Errors >= 0);
                }
                else
                {
                    docs = docs.Where(dk => dk.Errors == 0);
                }

                var results = docs.LeftJoin(context.TemplateOrTagNames.AsNoTracking().Where(a => a.Super == (int)DescriptionsSuper.SchematyDekretowDlaDokumentowPozycyjnych), dk => dk.TemplateId, a => a.Id,
                                                     (dk, a) => new BookingTemplateShortDTO
                                                     {
                                                         Id = dk.Id,
                                                         Name = a.Nazwa,
                                                         DocumentType = dk.Skrot,
                                                         Description = dk.Tresc,
                                                         Pattern = (DocumentPattern)dk.Wzorzec,
                                                         Marker = dk.Znacznik,
                                                     });

                // The list is built before the context is disposed at the end of the using block.
                return results.ToList();
            }
        }

        /// <summary>
        /// Maps each key with a binding to a template id and display name. Keys with no binding are
        /// absent from the result, and an empty key list gives an empty dictionary. Unlike
        /// ReadTemplate, no year or document source filter is applied.
        /// </summary>
        public Dictionary<(string, InvoiceBoundEnumType, RodzajFaktury), (int TemplateId, string Nazwa)> ReadTemplateIdsAndNames(IEnumerable<(string, InvoiceBoundEnumType, RodzajFaktury)> keys)
        {
            try
            {
                // This check runs inside the try, so a null argument is also logged before it is
                // rethrown.
                if (keys == null)
                    throw new ArgumentNullException(nameof(keys));

                // Deduplicating first keeps a repeated key from landing in two batches and being
                // queried twice.
                List<(string, InvoiceBoundEnumType, RodzajFaktury)> distinctKeys = keys.Distinct().ToList();

                using (var context = new FkApiDbContext())
                {
                    // Batches of 666 keys mean each of the three IN lists holds at most 666
                    // values, so one query carries at most 1998.
                    return distinctKeys
                              .Batch(batchSize: 666)
                              .SelectMany(batch =>
                              {
                                  var batchHashSet = new HashSet<(string, InvoiceBoundEnumType, RodzajFaktury)>(batch);  // Used to build where predicate

                                  List<string> nips = batch.Select(k => k.Item1).Distinct().ToList();
                                  List<int> kinds = batch.Select(k => (int)k.Item2).Distinct().ToList();
                                  List<int> types = batch.Select(k => (int)k.Item3).Distinct().ToList();

                                  // The three lists filter each column on its own, so the query
                                  // can also return cross combinations of one key's tax number
                                  // with another key's kind or type; the check below drops those.
                                  var query = context.KsefReconciliationTemplates
                                                     .AsNoTracking()
                                                     .Where(krt => nips.Contains(krt.Nip) && kinds.Contains(krt.Rodzaj) && types.Contains(krt.Typ))
                                                     .Join(context.Documents.AsNoTracking(),
                                                           ks => ks.IdWzorca,
                                                           doc => doc.Id,
                                                           (ks, doc) => new { ks, doc })
                                                     .GroupJoin(context.TemplateOrTagNames.AsNoTracking().Where(a => a.Super == (int)DescriptionsSuper.SchematyDekretowDlaDokumentowPozycyjnych),
                                                                x => x.doc.TemplateId,
                                                                am => am.Id,
                                                                (x, ams) => new { x.ks, x.doc, ams })
                                                     .SelectMany(x => x.ams.DefaultIfEmpty(), (x, am) => new
                                                     {
                                                         Nip = x.ks.Nip,
                                                         Kind = (InvoiceBoundEnumType)x.ks.Rodzaj,
                                                         Type = (RodzajFaktury)x.ks.Typ,
                                                         TemplateId = x.ks.IdWzorca,
                                                         Nazwa = am != null && am.Nazwa != null ? am.Nazwa : (x.doc.Skrot + " " + x.doc.Tresc)
                                                     });

                                  // The query runs first, and the exact-key filter then runs in
                                  // memory against this batch's keys.
                                  return query.ToList().Where(x => batchHashSet.Contains((x.Nip, x.Kind, x.Type))).ToList();
                              })
                              .GroupBy(x => (x.Nip, x.Kind, x.Type))
                              .ToDictionary(g => g.Key, g => (g.First().TemplateId, g.First().Nazwa));
                }

            }
            catch (Exception ex)
            {
                // The error is logged with the combined exception messages, and the original
                // exception is then rethrown with its stack trace intact.
                _logger.LogError(ex, "Błąd w {0}: {1}", nameof(ReadTemplateIdsAndNames), ex.GetAllMessages(500));
                throw;
            }
        }

        /// <summary>
        /// Does the same key lookup as ReadTemplateIdsAndNames but returns full DTOs with entries.
        /// It runs in three stages: bindings, then documents, then names. Each stage batches its id
        /// lists, so the query count grows with the input size rather than once per key.
        /// </summary>
        public Dictionary<(string, InvoiceBoundEnumType, RodzajFaktury), BookingTemplateDTO> ReadReconciliatedTemplates(IEnumerable<(string, InvoiceBoundEnumType, RodzajFaktury)> keys)
        {
            try
            {
                if (keys == null)
                    throw new ArgumentNullException(nameof(keys));

                List<(string, InvoiceBoundEnumType, RodzajFaktury)> distinctKeys = keys.Distinct().ToList();

                using (var context = new FkApiDbContext())
                {
                    var bindings = distinctKeys
                        .Batch(batchSize: 666)
                        .SelectMany(keysBatch =>
                        {
                            var batchHashSet = new HashSet<(string, InvoiceBoundEnumType, RodzajFaktury)>(keysBatch);  // Used to build where predicate

                            // For keys (A, 1, 1) and (B, 2, 2) the filter also matches stored rows
                            // like (A, 2, 1), which the in-memory check later drops.
                            List<string> nips = keysBatch.Select(k => k.Item1).Distinct().ToList();
                            List<int> kinds = keysBatch.Select(k => (int)k.Item2).Distinct().ToList();
                            List<int> types = keysBatch.Select(k => (int)k.Item3).Distinct().ToList();

                            var query = context.KsefReconciliationTemplates
                                               .AsNoTracking()
                                               .Where(krt => nips.Contains(krt.Nip) && kinds.Contains(krt.Rodzaj) && types.Contains(krt.Typ))
                                               .Select(r => new
                                               {
                                                   Nip = r.Nip,
                                                   Kind = (InvoiceBoundEnumType)r.Rodzaj,
                                                   Type = (RodzajFaktury)r.Typ,
                                                   TemplateId = r.IdWzorca
                                               });

                            return query.ToList().Where(r => batchHashSet.Contains((r.Nip, r.Kind, r.Type))).ToList();  // Validate exact (Nip, Kind, Type) pair.
                        })
                        .ToList();

                    // Distinct template ids mean each document is loaded once, even when many keys
                    // share it.
                    var idsList = bindings.Select(r => r.TemplateId).Distinct().ToList();
                    // Template ids go in batches of 2000, each a single IN list, which stays under
                    // the parameter limit. Only item-based documents are loaded, so a binding
                    // pointing to another source is dropped by the source filter below.
                    var wzorce = idsList
                                   .Batch(batchSize: SqlLimits.MaxSqlQueryParameters)
                                   .SelectMany(idsBatch => context.Documents
                                                                  .AsNoTracking()
                                                                  .Include("Zapisy.Cechy.TypCechy")
                                                                  .Where(dk => dk.Zrodlo == (int)DocumentSource.DokumentPozycyjny && idsBatch.Contains(dk.Id))
                                                                  .ToList())
                                   .ToDictionary(dk => dk.Id);

                    // These are the documents' name ids, a separate id space from the document ids
                    // used as keys in wzorce.
                    var templateIds = wzorce.Values.Select(dk => dk.TemplateId).Distinct().ToList();
                    var nazwy = templateIds
                                   .Batch(batchSize: SqlLimits.MaxSqlQueryParameters)
                                   .SelectMany(idsBatch => context.TemplateOrTagNames
                                                                  .AsNoTracking()
                                                                  .Where(a => a.Super == (int)DescriptionsSuper.SchematyDekretowDlaDokumentowPozycyjnych && idsBatch.Contains(a.Id))
                                                                  .ToList())
                                   .ToDictionary(a => a.Id);

                    return bindings
                              .Where(r => wzorce.ContainsKey(r.TemplateId))  // The template may be gone while its binding in KsefWzorceUzgodnienia remains
                              .GroupBy(r => (r.Nip, r.Kind, r.Type))         // A (Nip, Kind, Type) key may be bound to more than one template; the first one is taken
                              .ToDictionary(g => g.Key, g =>
                              {
                                  // This lookup cannot miss because bindings without a loaded
                                  // document were filtered out above.
                                  var i = g.First();
                                  var wzorzec = wzorce[i.TemplateId];

                                  // If the name row is missing, TryGetValue leaves the variable
                                  // null and BuildBookingTemplateDTO falls back to abbreviation
                                  // plus content.
                                  nazwy.TryGetValue(wzorzec.TemplateId, out NazwaWzorcaLubZnacznika nazwaWzorcaLubZnacznika);

                                  return this.BuildBookingTemplateDTO(wzorzec, nazwaWzorcaLubZnacznika);
                              });
                }
            }
            catch (Exception ex)
            {
                // Logging and rethrowing here mirrors ReadTemplateIdsAndNames, so callers still
                // see the original exception.
                _logger.LogError(ex, "Błąd w {0}: {1}", nameof(ReadReconciliatedTemplates), ex.GetAllMessages(500));
                throw;
            }
        }

    }
}
