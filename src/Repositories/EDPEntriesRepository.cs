/*
 * Reads and writes EDP entries using a new FkApiDbContext for each call, combining entity-set
 * operations with raw SQL against the FK schema. Filter strings given to the summary, count and
 * filter-based delete methods first pass through RemoveNvarchars, which strips the N prefix from
 * quoted literals, and are then appended after WHERE. Declaration lookups call stored procedures
 * with SqlParameters. The value and find methods both build on
 * ReadEDPEntriesForDeclarationFieldInPeriod and return their results through ref arguments. Most
 * methods materialise their results before the context is disposed, while ReadAll returns the live
 * entity set.
 */
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.DTO;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using System.Text.RegularExpressions;
using System;
using System.Data.SqlClient;
using PrilaDex.FK.Api.Interfaces.Enums;
using System.Collections.Generic;
using System.Data;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Repozytorium wpisów w EDP
    /// </summary>
    public class EDPEntriesRepository : IEDPEntriesRepository
    {
        public EDPEntryDTO Get(int id)
        {
            using (var context = new FkApiDbContext())
            {
                // Returns null when no entry has the given id.
                return context.EDPEntries.FirstOrDefault(x => x.Id == id);
            }
        }

        public int ReadSettlementDocument(int rokId, int dokId)
        {
            using (var context = new FkApiDbContext())
            {
                // ISNULL turns a null dokId into -1, so a matching row without a document gives
                // the same result as no matching row.
                var queryResult = context.Database.SqlQuery<int>(
                    $"SELECT ISNULL(dokId,-1) FROM fk.rozrachunki where dokRok = {rokId} AND idDokRozK = {dokId}");

                // When several settlements match, only the first row's value is used.
                if (queryResult.ToList().Count > 0) return queryResult.First();
                return -1;
            }
        }

        /// <summary>
        /// wykonuje zapytanie sql, które sumuje wiersze 
        /// </summary>
        public SummaryDTO ReadSummaryFor(string subquery)
        {
            var query = string.Empty;
            // A null or empty filter adds no WHERE clause, so the sums cover the whole view.
            if (!string.IsNullOrEmpty(subquery))
            {
                var condition = RemoveNvarchars(subquery);
                query = string.Concat("WHERE ", condition);
            }

            using (var context = new FkApiDbContext())
            {
                // SUM over no rows yields NULL, which ISNULL replaces with 0.0 before the cast to
                // decimal(16,2). An aggregate without GROUP BY always returns exactly one row, so
                // First does not fail even when the filter matches nothing.
                return context.Database.SqlQuery<SummaryDTO>(
                    "SELECT NetValue = CAST(ISNULL(SUM(Amount), 0.0) as decimal(16,2)), AutomaticValue = CAST(ISNULL(SUM(AutomaticallyCalculatedAmount), 0.0) as decimal(16,2)), DocumentValue = CAST(ISNULL(SUM(DocumentAmount), 0.0) as decimal(16,2)) " +
                    "FROM [FK].[EdpEntriesCardIndexView] " + query).First();
            }
        }

        /// <summary>
        /// wykonuje zapytanie sql, które zlicza liczbę wierszy
        /// </summary>
        public int ReadRegistriesCountFor(string subquery)
        {
            var query = string.Empty;
            if (!string.IsNullOrEmpty(subquery))
            {
                var condition = RemoveNvarchars(subquery);
                query = string.Concat("WHERE ", condition);
            }

            using (var context = new FkApiDbContext())
            {
                // COUNT(*) always returns one row, giving 0 when nothing matches.
                return context.Database.SqlQuery<int>("SELECT COUNT(*) FROM [FK].[EdpEntriesCardIndexView] " + query).First();
            }
        }

        /// <summary>
        /// Metoda usuwa prefix "N" używany do konwertacji stringów na typ NVARCHAR
        /// </summary>
        private string RemoveNvarchars(string subquery)
        {
            // Matches only an N followed by a quoted run of letters, digits or underscores:
            // N'ABC_1' becomes 'ABC_1', while N'a b' and N'' stay unchanged because a space or an
            // empty value breaks the \w+ match.
            var regex = @"N'\w+'";
            return Regex.Replace(subquery, regex, RemoveNvarcharIndicator);
        }

        /// <summary>
        /// Metoda usuwa znak N ze zdefiniowanego, matchowanego stringa - do użytku w Regex.Replace
        /// </summary>
        private string RemoveNvarcharIndicator(Match match)
        {
            // Drops the leading N and keeps the quotes.
            return match.Value.Substring(1);
        }

        public IQueryable<EDPEntryDTO> ReadAll<T>()
        {
            // The context is not disposed here, so the caller can still compose and execute the
            // query later.
            return new FkApiDbContext().EDPEntries;
        }

        /// <summary>
        /// Delete the specified id.
        /// </summary>
        /// <param name="id">Identifier.</param>
        public void Delete(int id)
        {
            using (var context = new FkApiDbContext())
            {
                // First throws InvalidOperationException when no entry has the id, so nothing is
                // removed in that case.
                var item = context.EDPEntries.First(x => x.Id == id);
                context.EDPEntries.Remove(item);
                context.SaveChanges();
            }
        }

        public void Delete(string subquery)
        {
            string query = string.Empty;

            if (!string.IsNullOrEmpty(subquery))
            {

                var condition = RemoveNvarchars(subquery);
                query = string.Concat("WHERE ", condition);
            }
            using (var context = new FkApiDbContext())
            {
                // The filter is applied to FK.TABEXC, not to the view used by the summary and
                // count methods; an empty filter adds no WHERE and deletes every row of that
                // table.
                context.Database.ExecuteSqlCommand($"Delete from FK.TABEXC {query}");
            }
        }

        /// <summary>
        /// Creates new item from provided DTO and saves it to database
        /// </summary>
        public void Create(EDPEntryDTO item)
        {
            using (var context = new FkApiDbContext())
            {
                context.EDPEntries.Add(item);
                context.SaveChanges();
            }
        }

        public void Update(EDPEntryDTO item)
        {
            using (var context = new FkApiDbContext())
            {
                EDPEntryDTO foundItem = context.EDPEntries.Where(e => e.Id == item.Id).FirstOrDefault();
                // A missing entry raises ArgumentException instead of being inserted.
                if (foundItem == null)
                    throw new ArgumentException("Nieodnaleziony wpis EDP przekazany w parametrze");
                // SetValues copies the scalar property values of the passed object onto the
                // tracked entity, so SaveChanges writes only the columns that differ.
                context.Entry(foundItem).CurrentValues.SetValues(item);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Tworzy wpisy edp w bazie danych
        /// </summary>
        public void Create(IList<EDPEntryDTO> edpEntries)
        {
            // An empty list returns without opening a context; a null list makes Any throw
            // ArgumentNullException.
            if (edpEntries.Any())
                using (var context = new FkApiDbContext())
                {
                    context.EDPEntries.AddRange(edpEntries);
                    context.SaveChanges();
                }
        }

        /// <summary>
        /// Odczytuje wpisy EDP kwalifikujące sie do danego pola deklaracji dla okresu
        /// </summary>
        public virtual IEnumerable<EDPEntryBasicForDeclaration> ReadEDPEntriesForDeclarationFieldInPeriod(int declarationId, int declarationField, DateTime begin, DateTime end, bool includeBuffer)
        {
            using (var context = new FkApiDbContext())
            {
                // The procedure result is read lazily, so ToList is needed to run it while the
                // context is still open.
                return context.Database.SqlQuery<EDPEntryBasicForDeclaration>(
                    "[FK].[fk_Declaration_GetEDPEntries] @idDekl, @nrPola, @od, @do, @includeBuffer",
                    new SqlParameter("idDekl", declarationId),
                    new SqlParameter("nrPola", declarationField),
                    new SqlParameter("od", begin),
                    new SqlParameter("do", end),
                    new SqlParameter("includeBuffer", includeBuffer)
                    ).ToList();
            }
        }

        bool ShouldCheckDeclarationId(int declarationId, DateTime begin, DateTime end)
        {
            // Returns true only for declaration ids 116 to 124 or 126 to 133 inclusive, and only
            // when begin or end falls in the year tested below. For example, id 120 with a period
            // that ends in that year gives true, while id 125 never does.
            if (((declarationId >= 116 && declarationId <= 124) || (declarationId >= 126 && declarationId <= 133)))
            {
                if (begin.Year == 2022 || end.Year == 2022)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Odczytuje wartość wpisów EDP kwalifikujących sie do danego pola deklaracji dla okresu
        /// </summary>
        public void ReadEDPEntriesValueForDeclarationFieldInPeriod(int declarationId, int declarationField, DateTime begin, DateTime end, bool includeBuffer, ref double amount)
        {
            // The ref value is reset, so whatever the caller passed in is discarded.
            amount = 0.0;
            var entries = ReadEDPEntriesForDeclarationFieldInPeriod(declarationId, declarationField, begin, end, includeBuffer);

            foreach (var entry in entries)
            {
                
                // Depends only on the method arguments, so it has the same value for every entry.
                bool Year2022 = ShouldCheckDeclarationId(declarationId, begin, end);
                // When the check applies, this condition reduces to entry.DeclarationId !=
                // declarationId, so only entries of the requested declaration are summed;
                // otherwise every returned entry is summed.
                if (Year2022 && (!Year2022 || entry.DeclarationId != declarationId)) 
                    continue;

                amount += entry.Amount;
            }
        }

        /// <summary>
        /// Odczytuje wartość wpisów EDP kwalifikujących sie do danego pola deklaracji dla okresu
        /// </summary>
        public void FindEDPEntriesForDeclarationFieldInPeriod(int declarationId, int declarationField, DateTime begin, DateTime end, bool includeBuffer, int declarationSource, ref int edpEntryId, ref double amount)
        {
            // Takes the first entry whose Source equals declarationSource, in the order the
            // procedure returns them.
            var entry = ReadEDPEntriesForDeclarationFieldInPeriod(declarationId, declarationField, begin, end, includeBuffer).FirstOrDefault(x => x.Source == declarationSource);

            // With no such entry, both outputs fall back to 0.
            edpEntryId = entry?.Id ?? 0;
            amount = entry?.Amount ?? 0.0;
        }

        /// <summary>
        /// Odczytuje wpisy EDP kwalifikujące sie do użycia w deklaracji dla danej kategorii dla okresu
        /// </summary>
        public IEnumerable<EDPEntryForDeclaration> ReadEDPEntriesForCategoryInPeriod(EDPCategory category, DateTime begin, DateTime end)
        {
            using (var context = new FkApiDbContext())
            {
                return context.Database.SqlQuery<EDPEntryForDeclaration>(
                    "[FK].[fk_Declaration_GetEDPEntriesByCategory] @category, @od, @do",
                    new SqlParameter("category", category),
                    new SqlParameter("od", begin),
                    new SqlParameter("do", end)
                ).ToList();
            }
        }

        /// <summary>
        /// Odczytuje wpisy EDP dla JPK_KR_PD
        /// </summary>
        public IList<EDPEntryForExchangeRateDifferenceDTO> ReadEdpEntriesForExchangeRateDifferences(string periodFrom, string periodTo, bool includeBuffer)
        {
            // DateTime.Parse uses the current culture and throws FormatException on text it cannot
            // read; periodFrom is passed on as given.
            DateTime toDate = DateTime.Parse(periodTo);
            var sqlParams = new SqlParameter[]
            {
                new SqlParameter("@periodFrom", SqlDbType.Date) { Value = periodFrom },
                new SqlParameter("@periodTo", SqlDbType.Date) { Value = GetMonthEnd(toDate) },
                new SqlParameter("@includeBuffer", SqlDbType.SmallInt) { Value = includeBuffer ? 1 : 0 }
            };

            using (var context = new FkApiDbContext())
            {
                // ORDER BY PeriodDate, EntryId fixes the row order on which the ordinal numbers
                // below depend.
                return context.Database.SqlQuery<EDPEntryForExchangeRateDifferenceDTO>("SELECT Period, DocumentDate, OperationDate, EvidenceNumber, Description, TransactionAccount, ExchangeRateDifferenceAmount, TaxExchangeRateDifferenceAmount, TaxExceptionCredit, TaxExceptionDebit FROM [FK].[fk_GetEdpEntriesForJpkKrPd]( @periodFrom, @periodTo, @includeBuffer )ORDER BY PeriodDate, EntryId", sqlParams)
                     .ToList()
                     .Select(((entry, index) =>
                    {
                        // Numbers are 1-based and follow the sorted order, so the third row gets
                        // 3.
                        entry.OrdinalNumber = index + 1;
                        return entry;
                    })).ToList();
            }
        }

        private static DateTime GetMonthEnd(DateTime date)
        {
            // DaysInMonth accounts for leap years, so February ends on day 29 or 28, and any day
            // of a 30-day month becomes the 30th.
            return new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
        }
    }
}
