/*
 * Reads financial years and their monthly periods from the FK.FROK table. Every query runs in a
 * newly created FkApiDbContext and is materialized before that context is disposed. Year rows are
 * mapped onto result types by column alias. Some methods append a WHERE clause to the shared
 * baseSql query, while others use inline SQL that builds month lists with a recursive CTE. The
 * injected IDateProvider supplies the current year id where no year is named. Several readers
 * build on others: ReadFinancialPeriods on ReadFinancialYear, ReadAllCalendarYears on
 * ReadAllFinancialYears, and the two yyyy-MM readers on ReadMonthPeriodsForFinancialYear.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Models;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class PeriodRepository : IPeriodRepository
    {
        //Utility fields
        private readonly IDateProvider dateProvider;
        /// <summary>
        /// Shared SELECT whose aliases must match FinancialYear property names, because SqlQuery
        /// maps columns by name; the CONVERTs fix column types before mapping, and callers append
        /// their own WHERE clause.
        /// </summary>
        private const string baseSql = @"SELECT
            CONVERT(int, rokId) AS Id
            ,katalog AS Name
            ,poczatek AS BeginDate
            ,koniec AS EndDate
            ,dlugosc AS Length
            ,CONVERT(int, zamkniety) AS Status
            ,CONVERT(SMALLINT, mcZamkniety) AS ClosedPeriod
            ,numeracjaDK AS AccountingJournalNumbering
            ,okresOR AS OpeningBalancePeriod
            FROM FK.FROK";

        public PeriodRepository(IDateProvider dateProvider)
        {
            this.dateProvider = dateProvider;
        }

        public IEnumerable<FinancialYear> ReadAllFinancialYears()
        {
            using (var context = new FkApiDbContext())
            {
                // ToList runs the query while the context is still open; a lazy query returned
                // from here would fail once the using block disposes the context.
                return context.Database.SqlQuery<FinancialYear>(baseSql).ToList();
            }
        }

        public FinancialYear ReadFinancialYear(int yearId)
        {
            using (var context = new FkApiDbContext())
            {
                // The id is bound as a SqlParameter rather than concatenated, and FirstOrDefault
                // yields null when no row has this rokId.
                var sql = $"{baseSql} WHERE rokId=@yearId";
                return context.Database.SqlQuery<FinancialYear>(sql, new SqlParameter("yearId", yearId)).FirstOrDefault();
            }
        }


        public FinancialYear ReadFinancialYearByDate(DateTime date)
        {
            using (var context = new FkApiDbContext())
            {
                // date.Date drops the time part, so the inclusive BETWEEN compares whole days;
                // FirstOrDefault returns the first matching row, or null when none matches.
                var sql = $"{baseSql} WHERE @date BETWEEN poczatek AND koniec";
                return context.Database.SqlQuery<FinancialYear>(sql, new SqlParameter("date", date.Date)).FirstOrDefault();
            }
        }

        /// <summary>
        /// Zwraca rok finansowy na podstawie roku wzietego z daty dokumentu FK, lub roku z daty systemowej gdy dokument jest w trybie wzorca dokunentu, lub stosowanie numeracji rocznej
        /// </summary>
        /// <returns></returns>
        public FinancialYear ReadCurrentFinancialYear()
        {
            // Resolves the id through the date provider and reuses the id-based lookup, so an id
            // missing from FROK gives null.
            var yearId = dateProvider.GetCurrentYearId();
            return ReadFinancialYear(yearId);
        }

        public IEnumerable<DateTime> ReadFinancialPeriods(int yearId)
        {
            var financialPeriods = new List<DateTime>();
            var financialYear = ReadFinancialYear(yearId);
            if (financialYear != null)
            {
                // Starting on the first of the begin month makes each entry a month key: BeginDate
                // 2023-04-15 and EndDate 2024-03-31 give 2023-04-01 through 2024-03-01, twelve
                // dates. An unknown year leaves the list empty.
                var startDate = new DateTime(financialYear.BeginDate.Year, financialYear.BeginDate.Month, 1);
                for (var currMonth = startDate; currMonth <= financialYear.EndDate; currMonth = currMonth.AddMonths(1))
                {
                    financialPeriods.Add(currMonth);
                }
            }
            
            return financialPeriods;
        }


        /// <summary>
        /// Na podstawie FROK zwraca lata kalendarzowe objęte latami finansowymi
        /// </summary>
        /// <returns></returns>
        public IEnumerable<int> ReadAllCalendarYears()
        {
            // Min and Max throw InvalidOperationException when FROK has no rows.
            var financialYears = ReadAllFinancialYears();

            var minYear = financialYears.Min(x => x.BeginDate.Year);
            var maxYear = financialYears.Max(x => x.EndDate.Year);

            // Both ends are included: years spanning 2022-07-01..2023-06-30 and
            // 2023-07-01..2024-06-30 give 2022, 2023 and 2024.
            return Enumerable.Range(minYear, maxYear - minYear + 1).ToList();
        }

        /// <summary>
        /// Pobranie listy roków finansowych dla słownika 
        /// </summary>
        /// <returns></returns>
        public List<KeyValueDTO> ReadAllYears()
        {
            using (var context = new FkApiDbContext())
            {
                // Reads only id and name, shaped as KeyValueDTO for a dictionary-style list.
                string sql = @"SELECT convert(int, [rokId]) as Id,[katalog] as Name FROM [FK].[FROK]";
                return context.Database.SqlQuery<KeyValueDTO>(sql).ToList();

            }
        }

        public KeyValueDTO ReadYearForTerm(int year, int month)
        {
            using (var context = new FkApiDbContext())
            {
                // Picks a year whose range overlaps the given month: it must start on or before
                // the month's last day and end on or after its first day. For year 2024, month 2,
                // EOMONTH gives the last day as 2024-02-29.
                string sql = @"
                    SELECT cast([rokId] as int) as Id, [katalog] as Name FROM [fk].[FROK]
                    WHERE [poczatek] <= datefromparts(@year, @month, DAY(EOMONTH(datefromparts(@year, @month, 1))))
                        AND [koniec] >= datefromparts(@year, @month, 1)";

                // FirstOrDefault returns null when no year covers the month.
                return context.Database.SqlQuery<KeyValueDTO>(sql,
                    new SqlParameter("year", year),
                    new SqlParameter("month", month)
                ).FirstOrDefault();

            }
        }

        public List<KeyValueDTO> ReadAllPeriodsForYear(int yearId)
        {
            using (var context = new FkApiDbContext())
            {
                // The recursive CTE steps one month at a time from the year's start date while the
                // next step stays within its end date, and each month number gets a name. Ids are
                // then renumbered upward from the first month's number. A year starting in April
                // with twelve months yields ids 4 to 15, so months in the following calendar year
                // get ids distinct from the first year's months.
                string sql = @"
                    DECLARE @start DATE
                    DECLARE @end DATE
                    SELECT @start = [poczatek], @end = [koniec] FROM [fk].[FROK] WHERE [rokId] = @yearId

                    ;WITH months(DATE)
                    AS
                    (
                        SELECT @start
                        UNION ALL
                        SELECT DATEADD(month, 1, DATE)
                        FROM months
                        WHERE DATEADD(month, 1, DATE) <= @end
                    )
                    SELECT
	                    MONTH(DATE) as [Id],
	                    CASE MONTH(DATE) 
		                    WHEN 1 THEN 'Styczeń'
		                    WHEN 2 THEN 'Luty'
		                    WHEN 3 THEN 'Marzec'
		                    WHEN 4 THEN 'Kwiecień'
		                    WHEN 5 THEN 'Maj'
		                    WHEN 6 THEN 'Czerwiec'
		                    WHEN 7 THEN 'Lipiec'
		                    WHEN 8 THEN 'Sierpień'
		                    WHEN 9 THEN 'Wrzesień'
		                    WHEN 10 THEN 'Październik'
		                    WHEN 11 THEN 'Listopad'
		                    WHEN 12 THEN 'Grudzień'
	                    END
	                    as [Name],
                        DATE
					INTO #months
                    FROM months

					SELECT 
						CAST(ROW_NUMBER() OVER(ORDER BY DATE ASC) AS INT)
						+ (SELECT CAST(ID AS INT) FROM #months WHERE DATE = (SELECT MIN(DATE) FROM #months)) - 1 AS Id
                        , Name 
                    FROM #months

					drop table #months";

                return context.Database.SqlQuery<KeyValueDTO>(sql,
                    new SqlParameter("yearId", yearId)).ToList();

            }
        }

        public List<KeyValueDTO> ReadAllPeriodsForYearContainingTerm(int year, int month)
        {
            using (var context = new FkApiDbContext())
            {
                // Builds the same month list, but the year is the one whose range contains the
                // first day of the given month. Ids are plain month numbers 1 to 12 rather than
                // the renumbered ids of ReadAllPeriodsForYear.
                string sql = @"
                    DECLARE @start DATE
                    DECLARE @end DATE
                    SELECT @start = [poczatek], @end = [koniec]
                    FROM [fk].[FROK]
                    WHERE [poczatek] <= CAST(datefromparts(@year, @month, 1) as datetime) AND [koniec] >= CAST(datefromparts(@year, @month, 1) as datetime)

                    ;WITH months(DATE)
                    AS
                    (
                        SELECT @start
                        UNION ALL
                        SELECT DATEADD(month, 1, DATE)
                        FROM months
                        WHERE DATEADD(month, 1, DATE) <= @end
                    )
                    SELECT
	                    MONTH(DATE) as [Id],
	                    CASE MONTH(DATE) 
		                    WHEN 1 THEN 'Styczeń'
		                    WHEN 2 THEN 'Luty'
		                    WHEN 3 THEN 'Marzec'
		                    WHEN 4 THEN 'Kwiecień'
		                    WHEN 5 THEN 'Maj'
		                    WHEN 6 THEN 'Czerwiec'
		                    WHEN 7 THEN 'Lipiec'
		                    WHEN 8 THEN 'Sierpień'
		                    WHEN 9 THEN 'Wrzesień'
		                    WHEN 10 THEN 'Październik'
		                    WHEN 11 THEN 'Listopad'
		                    WHEN 12 THEN 'Grudzień'
	                    END
	                    as [Name]
                    FROM months";
                return context.Database.SqlQuery<KeyValueDTO>(sql,
                    new SqlParameter("year", year),
                    new SqlParameter("month", month)
                ).ToList();
            }
        }

        public Tuple<DateTime, DateTime> ReadPeriodsBordersForYear(int yearId)
        {
            // A negative id stands for the current year from the date provider.
            if (yearId < 0)
            {
                yearId = dateProvider.GetCurrentYearId();
            }

            using (var context = new FkApiDbContext())
            {
                // StartDate is the year's start date as stored, while EndDate moves to the end of
                // the month of the last generated step. For example, start 2023-04-15 and end
                // 2024-03-20 give 2023-04-15 and 2024-03-31.
                string sql = @"
                    DECLARE @start DATE
                    DECLARE @end DATE
                    SELECT @start = [poczatek], @end = [koniec] FROM [fk].[FROK] WHERE [rokId] = @yearId

                    ;WITH months(date)
                    AS
                    (
                        SELECT @start
                        UNION ALL
                        SELECT DATEADD(month, 1, date)
                        FROM months
                        WHERE DATEADD(month, 1, date) <= @end
                    )
                    SELECT CAST(MIN([date]) as DateTime) as [StartDate], CAST(EOMONTH(MAX([date])) as DateTime) as [EndDate] FROM months";

                // The aggregate SELECT has no GROUP BY and so returns a single row, which First
                // reads.
                var result = context.Database.SqlQuery<DatesDto>(sql,
                    new SqlParameter("yearId", yearId)).First();
                return new Tuple<DateTime, DateTime>(result.StartDate, result.EndDate);
            }
        }

        /// <summary>
        /// Target for SqlQuery results with two date columns, matched by the StartDate and EndDate
        /// aliases.
        /// </summary>
        private class DatesDto
        {
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
        }

        /// <summary>
        /// Zwraca miesięczne okresy w danym roku finansowym.
        /// </summary>
        /// <param name="yearId"></param>
        /// <returns></returns>
        public List<string> ReadAllPeriodsForDocuments(int yearId)
        {
            // Formats each month start as yyyy-MM, for example 2023-04.
            return ReadMonthPeriodsForFinancialYear(yearId).Select(x => x.ToString("yyyy-MM")).ToList();
        }

        public List<Tuple<DateTime, string>> ReadAllVatPeriodsForFinancialYear(int yearId)
        {
            // Pairs each month start with the same yyyy-MM label.
            return ReadMonthPeriodsForFinancialYear(yearId).Select(x => new Tuple<DateTime, string>(x, x.ToString("yyyy-MM"))).ToList();
        }

        public List<DateTime> ReadMonthPeriodsForFinancialYear(int yearId)
        {
            using (var context = new FkApiDbContext())
            {
                // First throws InvalidOperationException when the id is not in FROK, unlike the
                // FirstOrDefault lookups above.
                var dates = context.Database.SqlQuery<DatesDto>(
                 $"SELECT TOP (1) convert(DateTime, [poczatek]) as StartDate ,convert(DateTime, [koniec]) as EndDate FROM [FK].[FROK] where rokId = @yearId",
                 new SqlParameter("yearId", yearId)).First();

                // Counts the calendar months touched by the range, both ends included: 2023-04-15
                // to 2024-03-31 gives 12*1 + 3 - 4 + 1 = 12.
                var numMonths = 12 * (dates.EndDate.Year - dates.StartDate.Year) + dates.EndDate.Month - dates.StartDate.Month + 1;
                // Anchoring on the first of the month means AddMonths never has to clamp a day
                // such as the 31st.
                var start = new DateTime(dates.StartDate.Year, dates.StartDate.Month, 1);
                return Enumerable.Range(0, numMonths).Select(t => start.AddMonths(t)).ToList();
            }
        }


        public bool IsCostSchemaForAutomaticAccountsInCurrentYear()
        {
            var yearId = dateProvider.GetCurrentYearId();

            using (var context = new FkApiDbContext())
            {
                // Reads the year through the entity set rather than SQL; First throws when the
                // current id has no row.
                var result = context.FinancialYears.First(x => x.rokId == yearId);
                var costSchemaId = result.CostSchema;
                
                var costSchemaIdsForAutomaticAccounts = BusinessLayer.BillingPlanDomainModel.BillingPlan.CostSchemaIdsForAutomaticAccounts;
                // True only when the year's cost schema id is in the billing plan's list for
                // automatic accounts.
                return costSchemaIdsForAutomaticAccounts.Contains(costSchemaId);
            }
        }

    }
}
