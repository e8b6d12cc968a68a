using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using System.Linq;
using PrilaDex.FK.Api.DAL.Repositories;
using PrilaDex.FK.Api.Interfaces.Models;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.JPK.ApplicationLayer.Domain;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Declarations
{
    public class JpkKrPdReportDataTests
    {
        /// <summary>The caller's periods: the year 2024 only, recording the dates asked for.</summary>
        private class Periods : IPeriodRepository
        {
            /// <summary>
            /// Stays null until the first lookup, so a test can tell whether the repository has
            /// asked yet.
            /// </summary>
            public DateTime? Asked;

            public FinancialYear ReadFinancialYearByDate(DateTime date)
            {
                Asked = date;
                // Any year other than 2024 gives null, which the repository answers with
                // ArgumentException.
                return date.Year == 2024 ? new FinancialYear { Id = 24 } : null;
            }

            // The rest of the caller's periods is not asked for by the report data.
            public IEnumerable<FinancialYear> ReadAllFinancialYears() => throw new NotSupportedException();
            public FinancialYear ReadFinancialYear(int yearId) => throw new NotSupportedException();
            public FinancialYear ReadCurrentFinancialYear() => throw new NotSupportedException();
            public IEnumerable<DateTime> ReadFinancialPeriods(int yearId) => throw new NotSupportedException();
            public IEnumerable<int> ReadAllCalendarYears() => throw new NotSupportedException();
            public List<KeyValueDTO> ReadAllYears() => throw new NotSupportedException();
            public KeyValueDTO ReadYearForTerm(int year, int month) => throw new NotSupportedException();
            public List<KeyValueDTO> ReadAllPeriodsForYear(int yearId) => throw new NotSupportedException();
            public List<KeyValueDTO> ReadAllPeriodsForYearContainingTerm(int year, int month) => throw new NotSupportedException();
            public Tuple<DateTime, DateTime> ReadPeriodsBordersForYear(int yearId) => throw new NotSupportedException();
            public List<string> ReadAllPeriodsForDocuments(int yearId) => throw new NotSupportedException();
            public List<Tuple<DateTime, string>> ReadAllVatPeriodsForFinancialYear(int yearId) => throw new NotSupportedException();
            public List<DateTime> ReadMonthPeriodsForFinancialYear(int yearId) => throw new NotSupportedException();
            public bool IsCostSchemaForAutomaticAccountsInCurrentYear() => throw new NotSupportedException();
        }

        public JpkKrPdReportDataTests()
        {
            // xUnit creates a new instance for each test, so this setup runs before every test.
            TestSupport.UseOfflineSqlServer();
        }

        /// <summary>
        /// The journal looks the year up by DataDo, here 2023-12-31, which Periods does not know.
        /// </summary>
        private static readonly JpkExportParams Of2023 = new JpkExportParams { DataOd = new DateTime(2024, 1, 1), DataDo = new DateTime(2023, 12, 31) };

        [Fact]
        public void Journal_LooksTheYearUpByTheEndDate_WhenEnumerated_AndFailsWithoutOne()
        {
            var periods = new Periods();
            var repository = new JpkKrPdReportDataRepository(periods, TestSupport.MapperFactory.Get());

            // Building the journal sequence asks Periods nothing; the lookup is deferred.
            var journal = repository.GetDziennik(Of2023);
            Assert.Null(periods.Asked);

            // Enumerating the journal performs the lookup with the end date, and since no year is
            // found it throws.
            Assert.Throws<ArgumentException>(() => journal.ToList());
            Assert.Equal(Of2023.DataDo, periods.Asked);
        }

        [Fact]
        public void ContractorsAndDocumentsInPeriod_FailWithoutAFinancialYear()
        {
            var repository = new JpkKrPdReportDataRepository(new Periods(), TestSupport.MapperFactory.Get());

            // GetKontrahent fails only when enumerated, whereas HasDocumentsInPeriod fails as soon
            // as it is called.
            Assert.Throws<ArgumentException>(() => repository.GetKontrahent(Of2023).ToList());
            Assert.Throws<ArgumentException>(() => repository.HasDocumentsInPeriod(Of2023));
        }

        [Fact]
        public void ZOiS_NeedsTheKrPdParametersWithTheMarkersSetting_BeforeTheDatabase()
        {
            var repository = new JpkKrPdReportDataRepository(new Periods(), TestSupport.MapperFactory.Get());
            var dates = new JpkKrPdExportParams { DataOd = new DateTime(2024, 1, 1), DataDo = new DateTime(2024, 3, 31) };

            // With plain JpkExportParams the call ends in a NullReferenceException. With
            // JpkKrPdExportParams whose 2024 dates do find a year, but without the markers
            // setting, it ends in an InvalidOperationException.
            Assert.Throws<NullReferenceException>(() => repository.GetZOiS(new JpkExportParams { DataDo = dates.DataDo }).ToList());
            Assert.Throws<InvalidOperationException>(() => repository.GetZOiS(dates).ToList());
        }
    }
}
