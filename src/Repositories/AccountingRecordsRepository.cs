/*
 * Reads accounting records (Zapisy entities) and maps them to AccountingRecordDTO with AutoMapper,
 * and inserts new records through the [FK].[fk_zapisy_INSERT] stored procedure. Both read paths
 * load records without change tracking and eager-load the related Cechy and their TypCechy, so
 * features are filled on the returned DTOs. A read looks records up by year and id, or by the year
 * and id of a document. An insert turns each DTO field into a named SqlParameter, with nullable
 * values sent as DBNull.
 */
using AutoMapper;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Factories;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class AccountingRecordsRepository : IAccountingRecordsRepository
    {
        private readonly IMapper _mapper;

        /// <summary>
        /// The mapper is obtained once from the factory and reused for every call on this instance.
        /// </summary>
        public AccountingRecordsRepository(IFactory<IMapper> mapperFactory)
        {
            _mapper = mapperFactory.Get();
        }

        /// <summary>
        /// Returns null when no record matches both the year and the id, since an id is only looked
        /// up within its year.
        /// </summary>
        public AccountingRecordDTO ReadAccountingRecord(int yearId, int id)
        {
            using (var context = new FkApiDbContext())
            {
                // AsNoTracking returns detached entities for read-only use, and mapping happens
                // before the context is disposed so the included features are already loaded.
                var accountingRecord = context.AccountingRecords?
                                             .AsNoTracking()
                                             .Include("Cechy.TypCechy")
                                             .FirstOrDefault(x => x.RokId == yearId && x.Id == id);

                return accountingRecord == null ? null : _mapper.Map<AccountingRecordDTO>(accountingRecord);
            }
        }

        /// <summary>
        /// Returns all records whose Dokument equals the document's Id within its YearId. A
        /// document with no records gives an empty list, and null comes back only if the
        /// AccountingRecords set itself is null.
        /// </summary>
        public IList<AccountingRecordDTO> ReadDocumentAccountingRecords(DocumentDTO documentsDTO)
        {
            using (var context = new FkApiDbContext())
            {
                List<Zapisy> accountingRecords = context.AccountingRecords?
                                             .AsNoTracking()
                                             .Include("Cechy.TypCechy")
                                             .Where(d => d.RokId == documentsDTO.YearId
                                                       && d.Dokument == documentsDTO.Id)
                                             .ToList();

                return accountingRecords == null ? null : _mapper.Map<IList<AccountingRecordDTO>>(accountingRecords);
            }
        }

        /// <summary>
        /// Inserts one record by calling the stored procedure, returning nothing and not reading
        /// back a generated id.
        /// </summary>
        public void CreateAccountingRecord(AccountingRecordDTO accountingRecordDTO)
        {
            // The parameter names follow the procedure name without assignments, so they bind by
            // position. Their order here must match the procedure's parameter order, while the
            // SqlParameter array binds to these names by name.
            string query = @"[FK].[fk_zapisy_INSERT] 
                              @rokId   ,@zrodlo  ,@idDlaRozliczen  ,@dokument  ,@pozycja
                             ,@rozbicie  ,@typopisu  ,@typRozb  ,@kwota  ,@wkwota
                             ,@zapisRownolegly  ,@strona  ,@automat  ,@kontoRap  ,@dataokr
                             ,@dataZap  ,@waluta  ,@opis  ,@synt  ,@poz1
                             ,@poz2  ,@poz3  ,@poz4  ,@poz5  ,@tabela
                             ,@kurs  ,@przeks  ,@numerDok  ,@nrRozbKP  ,@typkursu
                             ,@przeksKR  ,@kursEuro  ,@zapisVat  ,@uid  ,@dataKPKW
                          ";
            var parameters = CreateSqlParametersForInsert(accountingRecordDTO);

            using (var context = new FkApiDbContext())
            {
                context.Database.ExecuteSqlCommand(query, parameters);
            }
        }

        /// <summary>
        /// Maps each DTO property to the procedure parameter of the same position in the query
        /// text.
        /// </summary>
        private SqlParameter[] CreateSqlParametersForInsert(AccountingRecordDTO accountingRecordDTO)
        {
            // Source is always sent as 0 for records created through this method.
            long zrodlo = 0;

            return new[]
            {
                new SqlParameter("@rokId"          , accountingRecordDTO.YearId),
                new SqlParameter("@zrodlo"         , zrodlo),
                new SqlParameter("@idDlaRozliczen" , accountingRecordDTO.SettlementId),
                new SqlParameter("@dokument"       , accountingRecordDTO.DocumentId),
                new SqlParameter("@pozycja"        , accountingRecordDTO.Position),
                new SqlParameter("@rozbicie"       , accountingRecordDTO.BreakdownNumber),
                new SqlParameter("@typopisu"       , accountingRecordDTO.DescriptionType),
                new SqlParameter("@typRozb"        , accountingRecordDTO.BreakdownNumberType),
                new SqlParameter("@kwota"          , accountingRecordDTO.Amount),
                new SqlParameter("@wkwota"         , accountingRecordDTO.CurrencyAmount),
                new SqlParameter("@zapisRownolegly", accountingRecordDTO.ParallelPostingMarker),
                new SqlParameter("@strona"         , accountingRecordDTO.DecreePage),
                new SqlParameter("@automat"        , accountingRecordDTO.Automaton),
                new SqlParameter("@kontoRap"       , accountingRecordDTO.CashAccountMarker),
                new SqlParameter("@dataokr"        , accountingRecordDTO.PeriodDate == null ? System.DBNull.Value : (object)accountingRecordDTO.PeriodDate),
                new SqlParameter("@dataZap"        , accountingRecordDTO.AccountingRecordDate == null ? System.DBNull.Value : (object)accountingRecordDTO.AccountingRecordDate),
                new SqlParameter("@waluta"         , accountingRecordDTO.Currency == null ? System.DBNull.Value : (object)accountingRecordDTO.Currency),
                new SqlParameter("@opis"           , accountingRecordDTO.Description == null ? System.DBNull.Value : (object)accountingRecordDTO.Description),
                new SqlParameter("@synt"           , accountingRecordDTO.Synthetic == null ? System.DBNull.Value : (object)accountingRecordDTO.Synthetic),
                new SqlParameter("@poz1"           , accountingRecordDTO.Position1),
                new SqlParameter("@poz2"           , accountingRecordDTO.Position2),
                new SqlParameter("@poz3"           , accountingRecordDTO.Position3),
                new SqlParameter("@poz4"           , accountingRecordDTO.Position4),
                new SqlParameter("@poz5"           , accountingRecordDTO.Position5),
                new SqlParameter("@tabela"         , accountingRecordDTO.Table == null ? System.DBNull.Value : (object)accountingRecordDTO.Table),
                new SqlParameter("@kurs"           , accountingRecordDTO.Course),
                new SqlParameter("@przeks"         , accountingRecordDTO.ExchangeRateDifferencesTransferMarker),
                new SqlParameter("@numerDok"       , accountingRecordDTO.DocumentNumber == null ? System.DBNull.Value : (object)accountingRecordDTO.DocumentNumber),
                new SqlParameter("@nrRozbKP"       , accountingRecordDTO.OffsetAccountBreakdownsMarker),
                new SqlParameter("@typkursu"       , accountingRecordDTO.CourseType),
                new SqlParameter("@przeksKR"       , accountingRecordDTO.YearEndTransferPostings),
                new SqlParameter("@kursEuro"       , accountingRecordDTO.EuroCourse),
                new SqlParameter("@zapisVat"       , accountingRecordDTO.AccountingRecordVatMarker),
                new SqlParameter("@uid"            , accountingRecordDTO.UniqueDocumentId),
                new SqlParameter("@dataKPKW"       , accountingRecordDTO.KPKWDate == null ? System.DBNull.Value : (object)accountingRecordDTO.KPKWDate)
            };
        }
    }
}
