/*
 * Reads, inserts and updates accounting documents in the FK schema. Each public method that
 * reaches the database opens its own FkApiDbContext inside a using block, so no context,
 * connection or change tracking is shared between calls. Renumbering, existence checks, inserts,
 * KSeF updates and numbering lookups go through stored procedures or an SQL function called with
 * SqlParameter arrays. Reads by id, year, KSeF number or guid are no-tracking LINQ queries that
 * AutoMapper projects into DocumentDTO. The one method that changes rows through EF loads tracked
 * entities, edits them, saves once, and logs and wraps any failure.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.Extensions.Logging;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces.Factories;
using PrilaDex.FK.Api.Interfaces.Models;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.Linq;
using System.Transactions;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class DocumentRepository : IDocumentRepository
    {
        /// <summary>
        /// Supplies the ConfigurationProvider that ProjectTo needs in the three projecting read
        /// methods; it is taken from the factory once per repository instance.
        /// </summary>
        private readonly IMapper                     _mapper;
        /// <summary>
        /// Used only in the catch block of UpdateGuidEarchInDocuments; no other method logs.
        /// </summary>
        private readonly ILogger<DocumentRepository> _logger;

        public DocumentRepository(
            IFactory<IMapper> mapperFactory,
            ILogger<DocumentRepository> logger)
        {
            // The factory is asked only here, so every query made by this instance projects with
            // the same mapper configuration.
            _mapper = mapperFactory.Get();
            _logger = logger;
        }

        /// <summary>
        /// Odnowienie numeracji dokumentów w zadanym okresie dla wskazanego rejestru/typu dokumentu
        /// </summary>
        /// <param name="yearId">Id roku</param>
        /// <param name="from">Data w na &gt;=</param>
        /// <param name="to">Data w na &lt;</param>
        /// <param name="shortcut">skrót dokumentu</param>
        /// <param name="nextNumber">numer od którego rozpocząć numerowanie dokumentów</param>
        /// <param name="signature">Sygnatura dokumentu</param>
        /// <param name="all">1-wszystkie dokumenty, 0-dokumenty odxnaczone na 'do odnowienia'</param>
        /// <param name="sort">
        /// Szergowanie dokumentów: 
        /// 0-wg. daty dokumentu
        /// 1-wg.daty operacji
        /// 2-wg.numeru z nagłówka dokumentu
        /// 3-wg.numeru z numeracji dokumentu + numeru porządkowego 
        /// </param>
        public RenumberStatusDTO RenumberDocuments(short yearId, DateTime from, DateTime to, string shortcut, int nextNumber, string signature, int all, int sort)
        {
            // The renumbering itself happens inside the stored procedure; this method only passes
            // the arguments and reads back one status row.
            using (var db = new FkApiDbContext())
            {
                // The EXEC text passes its arguments by position, so the order of the @names in
                // the string must follow the procedure's parameter order. The SqlParameter objects
                // are matched to the string by name, so their own order does not matter.
                // FirstOrDefault gives null when the procedure returns no row.
                return db.Database.SqlQuery<RenumberStatusDTO>(
                        "[FK].[fk_RenumberDocuments] @year, @from, @to, @shortcut, @next, @sygnatura, @all, @sort",
                        new SqlParameter("year", yearId),
                        new SqlParameter("from", from),
                        new SqlParameter("to", to),
                        new SqlParameter("shortcut", shortcut),
                        new SqlParameter("next", nextNumber),
                        new SqlParameter("sygnatura", signature),
                        new SqlParameter("all", all),
                        new SqlParameter("sort", sort))
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Sprawdza czy istnieje dokument obcej waluty zewidencjonowany z datą wcześniejszą lub równą przekazanej w argumencie
        /// </summary>
        /// <param name="periodDate">Data</param>
        /// <returns>True/False</returns>
        public bool CurrencyValuationDocumentExists(DateTime periodDate)
        {
            using (var db = new FkApiDbContext())
            {
                // FirstOrDefault on an int query yields 0 when the procedure returns no row, and
                // that case falls through to false.
                int result = db.Database.SqlQuery<int>(
                    "[FK].[fk_CurrencyValuationDocumentExists] @periodDate",
                    new SqlParameter("periodDate", periodDate)).FirstOrDefault();

                // Only a positive count means a document exists. A result of 3 returns true, while
                // 0 or any negative value returns false.
                if (result > 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Sends all KSeF number and date pairs in one call, as a table-valued parameter, to a
        /// procedure that also updates the JPK V7 attributes. An empty input returns
        /// default(KSeFDataUpdateResult) without opening a database context.
        /// </summary>
        public KSeFDataUpdateResult UpdateKSeFDataAndJpkV7Attributes(IEnumerable<KSeFNumberAndDate> ksefData)
        {
            // The local function captures ksefData and enumerates it exactly once, while the
            // DataTable is filled.
            SqlParameter GetSqlParameter()
            {
                var table = new DataTable();
                // The three columns are added in a fixed order, and each row below supplies its
                // values in that same order. The column layout has to fit the server table type
                // named in TypeName.
                table.Columns.Add("eArchiveId", typeof(Guid));
                table.Columns.Add("ksefNumber", typeof(string));
                table.Columns.Add("ksefDate", typeof(DateTime));
                foreach (var item in ksefData)
                {
                    table.Rows.Add(
                        item.EArchiveId,
                        item.KsefNumber,
                        item.KsefDate);
                }

                // Returning null here tells the caller below to skip the database call, so an
                // empty table is never sent.
                if (table.Rows.Count == 0)
                {
                    return null;
                }

                // SqlDbType.Structured together with TypeName sends the DataTable as a
                // table-valued parameter; TypeName must name an existing user-defined table type.
                return new SqlParameter("@ksefData", SqlDbType.Structured)
                                    {
                                        TypeName = "FK.tKsefNumberAndDate",
                                        Value    = table,
                                    };
            }

            var ksefDataParameter = GetSqlParameter();
            if (ksefDataParameter == null)
            {
                return default(KSeFDataUpdateResult);
            }

            using (var db = new FkApiDbContext())
            {
                return db.Database.SqlQuery<KSeFDataUpdateResult>(
                                   "FK.UpdateKsefDataAndJpkV7Attributes @ksefData",
                                   ksefDataParameter)
                               .FirstOrDefault();
            }
        }

        public IList<DocumentDTO> GetDocumentsByKsefNumber(int documentId, string ksefNumber)
        {
            using (var db = new FkApiDbContext())
            {
                // ksefNumber must not be null, because Replace runs on it in memory before the
                // query is built.
                var ksefNoDash = ksefNumber.Replace("-", "");
                // Dashes are removed on both sides before the comparison, so "123-456" and
                // "123456" match. The document identified by documentId is excluded, so the result
                // lists only other documents carrying the same KSeF number. An empty list means no
                // such duplicate exists.
                return db.Documents.AsNoTracking()
                               .Where(d => d.Id!= documentId && string.Compare(d.NumerKsef.Replace("-", ""), ksefNoDash) == 0)
                               .ProjectTo<DocumentDTO>(_mapper.ConfigurationProvider)
                               .ToList();
            }
        }

        public DocumentDTO ReadDocumentByIdAndYearId(short yearId, int documentId)
        {
            using (var db = new FkApiDbContext())
            {
                // Both the id and the year must match. FirstOrDefault returns null when the
                // document is absent or belongs to another year.
                return db.Documents.AsNoTracking()
                               .Where(d => d.Id == documentId &&
                                           d.RokId == yearId)
                               .ProjectTo<DocumentDTO>(_mapper.ConfigurationProvider)
                               .FirstOrDefault();
            }
        }

        public DocumentDTO ReadDocumentByKsefGuid(Guid guid)
        {
            using (var db = new FkApiDbContext())
            {
                // If several documents share the same GuidEarch, FirstOrDefault takes one of them
                // with no ordering applied, so which one comes back is not fixed.
                return db.Documents.AsNoTracking()
                               .Where(d => d.GuidEarch == guid)
                               .ProjectTo<DocumentDTO>(_mapper.ConfigurationProvider)
                               .FirstOrDefault();
            }
        }

        public int CreateDocument(DocumentDTO documentsDTO)
        {
            // "EXEC @id =" captures the procedure's RETURN value into @id rather than reading one
            // of its declared parameters. The remaining arguments are positional, so this list
            // must stay in the procedure's parameter order whenever a column is added or moved.
            const string addDocumentSql = @"EXEC @id = [FK].[fk_dokumenty_INSERT] 
                          @rokId, @zrodlo, @errors, @skrot, @numer, 
                          @nazwa, @tresc, @datawpr, @datadok, @dataokr, 
                          @dataOper, @datawpl, @idRozrach, @kwota, @wkwota, 
                          @kwotaZRow, @tabela, @typkursu, @waluta, @nazwaKor, 
                          @dataKor, @okres, @sygnatura, @kontrahent, @nip, 
                          @automat, @flag, @okresDK, @numerDK, @saldoPoczRK, 
                          @saldoZapRK, @przeksKR, @wzorzec, @kwotaPozaRej, @kurs, 
                          @kursEuro, @idLog, @flagi, @kwotaDZPB, @znacznik, 
                          @templateId, @kontrahentTT, @pozycja, @uid, @eStatus, 
                          @SDstatus, @danekh, @rodzajDK, @mppFlags, @atrJpkV7, 
                          @dataodprawy, @statusKsef, @guidEarch, @numerKsef, @terminPlatnosci, 
                          @dataZaplaty, @pochodzenie, @dataWystawieniaKsef, @numerKsefKor,
                          @nrReferencyjny, @externalGuid, @kontrahentSprzedawcaLubNabywca, @daneKhSprzedawcaLubNabywca
                          ";
            
            // The returned array includes the @id output parameter, and it must be this same array
            // instance that is later searched for @id.
            var sqlParameters = CreateSqlParametersForInsert(documentsDTO);

            using (var db = new FkApiDbContext())
            {
                db.Database.ExecuteSqlCommand(addDocumentSql, sqlParameters);

                // After ExecuteSqlCommand the output parameter holds the procedure's return value.
                // Single finds it by name, and the int cast expects that value to be an integer.
                return (int)sqlParameters.Single(p => p.ParameterName == "@id").Value;
            }
        }

        /// <summary>
        /// Builds one parameter for each insert argument. Optional values become DBNull.Value,
        /// either through "?? DBNull.Value" for references or a null check for nullable values,
        /// because a SqlParameter whose Value is null counts as not supplied and the procedure
        /// would then report a missing argument. Values passed directly are sent as they are.
        /// Amounts are cast to decimal and Pattern to short before being wrapped.
        /// </summary>
        private SqlParameter[] CreateSqlParametersForInsert(DocumentDTO documentsDTO)
        {
            return new[]
                                        {
                                            new SqlParameter("@rokId",       documentsDTO.YearId),
                                            new SqlParameter("@zrodlo",      documentsDTO.Source),
                                            new SqlParameter("@errors",      documentsDTO.Errors),
                                            new SqlParameter("@skrot",       documentsDTO.Shortcut),
                                            new SqlParameter("@numer",       documentsDTO.Number),
                                            new SqlParameter("@nazwa",       (object)documentsDTO.Name ?? DBNull.Value),
                                            new SqlParameter("@tresc",       (object)documentsDTO.Content ?? DBNull.Value),
                                            new SqlParameter("@datawpr",     documentsDTO.IntroductionDate != null ? (object)documentsDTO.IntroductionDate : DBNull.Value),
                                            new SqlParameter("@datadok",     documentsDTO.DocumentDate == null ? DBNull.Value : (object)documentsDTO.DocumentDate),
                                            new SqlParameter("@dataokr",     documentsDTO.PeriodDate == null ? DBNull.Value : (object)documentsDTO.PeriodDate),
                                            new SqlParameter("@dataOper",    documentsDTO.OperationDate == null ? DBNull.Value : (object)documentsDTO.OperationDate),
                                            new SqlParameter("@datawpl",     documentsDTO.ReceiptDate == null ? DBNull.Value : (object)documentsDTO.ReceiptDate),
                                            new SqlParameter("@idRozrach",   documentsDTO.SettlementId),
                                            new SqlParameter("@kwota",       (decimal)documentsDTO.Amount),
                                            new SqlParameter("@wkwota",      (decimal)documentsDTO.CurrencyAmount),
                                            new SqlParameter("@kwotaZRow",   (decimal)documentsDTO.TotalAmount),
                                            new SqlParameter("@tabela",      documentsDTO.Table == null ? DBNull.Value : (object)documentsDTO.Table),
                                            new SqlParameter("@typkursu",    documentsDTO.CourseType),
                                            new SqlParameter("@waluta",      (object)documentsDTO.Currency ?? DBNull.Value),
                                            new SqlParameter("@nazwaKor",    (object)documentsDTO.CorrectionName ?? DBNull.Value),
                                            new SqlParameter("@dataKor",     documentsDTO.CorrectionDate == null ? DBNull.Value : (object)documentsDTO.CorrectionDate),
                                            new SqlParameter("@okres",       documentsDTO.PeriodNumberingTemplateType == null ? DBNull.Value : (object)documentsDTO.PeriodNumberingTemplateType),
                                            new SqlParameter("@sygnatura",   documentsDTO.Signature),
                                            new SqlParameter("@kontrahent",  documentsDTO.ContractorId == null ? DBNull.Value : (object)documentsDTO.ContractorId),
                                            new SqlParameter("@nip",         (object)documentsDTO.Nip ?? DBNull.Value),
                                            new SqlParameter("@automat",     documentsDTO.Automatical),
                                            new SqlParameter("@flag",        documentsDTO.Flag),
                                            new SqlParameter("@okresDK",     documentsDTO.PostingJournalPeriod),
                                            new SqlParameter("@numerDK",     documentsDTO.PostingJournalNumber),
                                            new SqlParameter("@saldoPoczRK", documentsDTO.CashReportInitialBalance),
                                            new SqlParameter("@saldoZapRK",  documentsDTO.CashReportOfAccountingRecordsBalance),
                                            new SqlParameter("@przeksKR",    documentsDTO.YearEndTransferPostingMarker),
                                            new SqlParameter("@wzorzec",     (short)documentsDTO.Pattern),
                                            new SqlParameter("@kwotaPozaRej",documentsDTO.NonIncludedInRegisterAmount),
                                            new SqlParameter("@kurs",        documentsDTO.ExchangeRate),
                                            new SqlParameter("@kursEuro",    documentsDTO.EuroExchangeRate),
                                            new SqlParameter("@idLog",       documentsDTO.LogId == null ? DBNull.Value : (object)documentsDTO.LogId),
                                            new SqlParameter("@flagi",       documentsDTO.Flags),
                                            new SqlParameter("@kwotaDZPB",   documentsDTO.OffBalanceSheetPostingsAdditionalAmount == null ? DBNull.Value : (object)documentsDTO.OffBalanceSheetPostingsAdditionalAmount),
                                            new SqlParameter("@znacznik",    (object)documentsDTO.Marker ?? DBNull.Value),
                                            new SqlParameter("@templateId",  documentsDTO.TemplateId),
                                            new SqlParameter("@kontrahentTT",documentsDTO.TriangularTransactionContractor == null ? DBNull.Value : (object)documentsDTO.TriangularTransactionContractor),
                                            new SqlParameter("@pozycja",     documentsDTO.Position == null ? DBNull.Value : (object)documentsDTO.Position),
                                            new SqlParameter("@uid",         documentsDTO.UniqueDocumentId),
                                            new SqlParameter("@eStatus",     documentsDTO.DocumentRepositoryStatus),
                                            new SqlParameter("@SDstatus",    documentsDTO.LorvomexConnectDocumentStatus),
                                            new SqlParameter("@danekh",      documentsDTO.ContractorDataId == null ? DBNull.Value : (object)documentsDTO.ContractorDataId),
                                            new SqlParameter("@rodzajDK",    documentsDTO.PostingJournalType),
                                            new SqlParameter("@mppFlags",    documentsDTO.SplitPaymentFlags == null ? DBNull.Value : (object)documentsDTO.SplitPaymentFlags),
                                            new SqlParameter("@atrJpkV7",    documentsDTO.StandardAuditFileV7Attributes),
                                            new SqlParameter("@dataodprawy", documentsDTO.CustomsClearanceDate == null ? DBNull.Value : (object)documentsDTO.CustomsClearanceDate),
                                            new SqlParameter("@statusKsef",  documentsDTO.KsefStatus),
                                            new SqlParameter("@guidEarch",   documentsDTO.DocumentRepositoryGuid == null ? DBNull.Value : (object)documentsDTO.DocumentRepositoryGuid),
                                            new SqlParameter("@numerKsef",   (object)documentsDTO.KsefNumber ?? DBNull.Value),
                                            new SqlParameter("@terminPlatnosci", documentsDTO.PaymentTerm == null ? DBNull.Value : (object)documentsDTO.PaymentTerm),
                                            new SqlParameter("@dataZaplaty", documentsDTO.PayDate == null ? DBNull.Value : (object)documentsDTO.PayDate),
                                            new SqlParameter("@pochodzenie", (object)documentsDTO.Origin ?? DBNull.Value),
                                            new SqlParameter("@dataWystawieniaKsef", documentsDTO.KsefDate == null ? DBNull.Value : (object)documentsDTO.KsefDate),
                                            new SqlParameter("@numerKsefKor", (object)documentsDTO.KsefCorrectionNumber ?? DBNull.Value),
                                            new SqlParameter("@nrReferencyjny", (object)documentsDTO.ReferenceNumber ?? DBNull.Value),
                                            new SqlParameter("@externalGuid", documentsDTO.ExternalGuid == null ? DBNull.Value : (object)documentsDTO.ExternalGuid),
                                            new SqlParameter("@kontrahentSprzedawcaLubNabywca", documentsDTO.ContractorSellerOrBuyerId == null ? DBNull.Value : (object)documentsDTO.ContractorSellerOrBuyerId),
                                            new SqlParameter("@daneKhSprzedawcaLubNabywca", documentsDTO.ContractorSellerOrBuyerDataId == null ? DBNull.Value : (object)documentsDTO.ContractorSellerOrBuyerDataId),
                                            new SqlParameter("@id", documentsDTO.Id) {
                                                Direction = ParameterDirection.Output,
                                            },
                                        };
        }

        /// <summary>
        /// Odczytuje maksymalny numer porządkowy w obrębie przekazanych parametrów.
        /// </summary>
        /// <param name="type">
        /// 0=kpir
        /// 1=zakup
        /// 2=sprzedaż,
        /// 3=sprzedaż w tabeli
        /// </param>
        public int GetMaxRegistrationNumber(short yearId, string shortcut, short period, int type)
        {
            // FirstOrDefault turns a missing result row into 0, so callers see 0 both for "no
            // documents" and for an actual maximum of 0.
            const string sql = "EXEC [FK].[fk_GetMaxNumEwid] @rokId, @skrot,  @okres, @typ";

            var sqlParameters = CreateSqlParametersForMaxRegistrationNumber(yearId, shortcut, period, type);

            using (var db = new FkApiDbContext())
            {
                return db.Database.SqlQuery<int>(sql, sqlParameters).FirstOrDefault();
            }
        }

        private SqlParameter[] CreateSqlParametersForMaxRegistrationNumber(
            short yearId, string shortcut, short period, int type)
        {
            return new[]
                                        {
                                            new SqlParameter("@rokId", yearId),
                                            new SqlParameter("@skrot", shortcut),
                                            new SqlParameter("@okres", period),
                                            new SqlParameter("@typ", type),
                                        };
        }

        /// <summary>
        /// Od FK 17.01 SP26 widoczna w MTPS14_SDDokumenty.rejNum
        /// </summary>
        public string ReadFullEvidenceNumber(short yearId, int documentId)
        {
            // A scalar function called through SELECT always yields one row, so a NULL returned by
            // the function comes back as a null string.
            const string sql = "SELECT [FK].[fk_GetFullEvidenceNumber] (@rokId, @dokId,  @prefix)";

            var sqlParameters = CreateSqlParametersForFullEvidenceNumber(yearId, documentId);

            using (var db = new FkApiDbContext())
            {
                return db.Database.SqlQuery<string>(sql, sqlParameters).FirstOrDefault();
            }
        }

        private SqlParameter[] CreateSqlParametersForFullEvidenceNumber(short yearId, int documentId)
        {
            // @prefix is always sent as 1. Passing the literal 1 selects the SqlParameter(string,
            // object) constructor, whereas the literal 0 would bind to the SqlDbType overload and
            // set no value, so changing it to 0 needs an explicit cast to object.
            return new[]
                                {
                                    new SqlParameter("@rokId", yearId),
                                    new SqlParameter("@dokId", documentId),
                                    new SqlParameter("@prefix", 1),
                                };
        }

        public int ReadNextDocumentNumber(short yearId, string shortcut, DateTime dateFrom, DateTime dateTo)
        {
            using (var db = new FkApiDbContext())
            {
                // The period range is half-open: Dataokr >= dateFrom and < dateTo. Casting Numer
                // to int? makes Max return null on an empty set instead of throwing. Because +
                // binds tighter than ??, null + 1 stays null and ?? 1 turns it into 1. With
                // existing numbers 5 and 7 the result is 8, and with no matching documents it is
                // 1.
                return db.Documents.AsNoTracking()
                               .Where(d => d.RokId                  == yearId &&
                                           d.Skrot                  == shortcut &&
                                           d.Dataokr                >= dateFrom &&
                                           d.Dataokr                <  dateTo)
                               .Max(d => (int?)d.Numer)
                              + 1 ?? 1;
            }
        }

        /// <summary>
        /// Assigns an eArchive guid to every document whose stored KSeF number equals one of the
        /// given numbers exactly, with no dash removal. Any failure is logged and rethrown as
        /// InvalidOperationException carrying the original exception as its inner exception.
        /// </summary>
        public void UpdateGuidEarchInDocuments(IList<(string NumerKsef, Guid GuidEarch)> dtos)
        {
            try
            {
                using (var context = new FkApiDbContext())
                {
                    // 🔹 Deduplikacja mapy ksefNumber -> guidEarch
                    var ksefToGuidEarch = dtos
                        .GroupBy(x => x.NumerKsef)
                        .ToDictionary(
                            g => g.Key,
                            g => g.Last().GuidEarch // bierzemy ostatni wpis dla danego NumerKsef
                        );

                    // The key list is turned by EF into an SQL IN filter over NumerKsef.
                    var ksefNumbers = ksefToGuidEarch.Keys.ToList();

                    // 🔹 Pobranie odpowiednich rekordów z EF
                    var records = context.Documents
                        .Where(r => ksefNumbers.Contains(r.NumerKsef))
                        .ToList();

                    // The records are loaded without AsNoTracking, so the guid assignments below
                    // are detected by SaveChanges. Several documents with the same KSeF number all
                    // receive the same guid.
                    foreach (var record in records)
                    {
                        // The database may match numbers under its own collation, while the
                        // dictionary compares exactly, so TryGetValue skips a record whose number
                        // differs only in ways the dictionary does not ignore.
                        if (ksefToGuidEarch.TryGetValue(record.NumerKsef, out var newGuid))
                        {
                            record.GuidEarch = newGuid;
                        }
                    }

                    // One SaveChanges call writes all edited records, so EF applies them in a
                    // single transaction.
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // For validation failures the per-property errors are collected into the message
                // instead of using the exception's own Message.
                var message = ex is DbEntityValidationException dbEx
                    ? BuildValidationErrorsMessage(dbEx)
                    : ex.Message;

                _logger.LogError(ex, "Błąd w {0}: {1}", nameof(UpdateGuidEarchInDocuments), message);
                // Wrapping keeps the original exception as InnerException while giving callers one
                // exception type for every failure in this method.
                throw new InvalidOperationException($"Błąd w UpdateGuidEarchInDocuments: {message}", ex);
            }
        }

        /// <summary>
        /// Flattens every validation error of every failing entity into "TypeName.Property:
        /// message" parts joined by " | ", for example "X.NumerKsef: message | X.Nazwa: message".
        /// ObjectContext.GetObjectType maps an EF proxy type to the entity type behind it, so the
        /// real entity class name is shown.
        /// </summary>
        private static string BuildValidationErrorsMessage(DbEntityValidationException ex)
        {
            var errors = ex.EntityValidationErrors
                           .SelectMany(entityError =>
                                           entityError.ValidationErrors.Select(validationError =>
                                                                                   $"{ObjectContext.GetObjectType(entityError.Entry.Entity.GetType()).Name}." +
                                                                                   $"{validationError.PropertyName}: {validationError.ErrorMessage}"));

            return string.Join(" | ", errors);
        }
    }
}
