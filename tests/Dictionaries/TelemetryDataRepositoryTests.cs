/*
 * Tests the telemetry count of documents per register type over the last twelve months. A
 * hand-written count repository takes the place of the database query: it records the date range
 * it was asked for and returns preset rows. TelemetryDataRepository sums those rows per register
 * type and turns them into a period label. Its first two constructor arguments are null, so only
 * the count and task-type paths run.
 */
using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.DAL.Repositories;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Dictionaries
{
    public class TelemetryDataRepositoryTests
    {
        /// <summary>
        /// Returns the same Rows list on every call and keeps the last range it was given, so a
        /// test can check both the input dates and the summing.
        /// </summary>
        private class DocumentCounts : IDocumentGroupByRegisterTypeCountRepository
        {
            public readonly List<DocumentGroupByRegisterTypeCountDTO> Rows = new List<DocumentGroupByRegisterTypeCountDTO>();
            public DateTime From;
            public DateTime To;

            public IList<DocumentGroupByRegisterTypeCountDTO> ReadDocumentsTypesCount(DateTime reportingPeriodFrom, DateTime reportingPeriodTo)
            {
                From = reportingPeriodFrom;
                To = reportingPeriodTo;
                return Rows;
            }
        }

        [Fact]
        public void TransactionKinds_AreSummedPerRegisterTypeOverTheLastTwelveMonths()
        {
            var counts = new DocumentCounts();
            counts.Rows.Add(new DocumentGroupByRegisterTypeCountDTO { RegisterType = RegisterType.Sale, ReportingPeriod = new DateTime(2024, 3, 1), Count = 2 });
            counts.Rows.Add(new DocumentGroupByRegisterTypeCountDTO { RegisterType = RegisterType.Purchase, ReportingPeriod = new DateTime(2024, 11, 5), Count = 4 });
            counts.Rows.Add(new DocumentGroupByRegisterTypeCountDTO { RegisterType = RegisterType.Sale, ReportingPeriod = new DateTime(2024, 7, 9), Count = 3 });

            var result = new TelemetryDataRepository(null, null, counts).GetDocumentsTransactionKindsCountFromLast12MonthsFiltered();

            // The range ends at today's date with no time part and starts exactly twelve months
            // earlier.
            Assert.Equal(DateTime.Now.Date, counts.To);
            Assert.Equal(counts.To.AddMonths(-12), counts.From);
            // The Sale rows 2 and 3 add up to 5, and the single Purchase row gives 4.
            Assert.Equal(5, result.Counts[RegisterType.Sale]);
            Assert.Equal(4, result.Counts[RegisterType.Purchase]);
            // The label runs from the latest reporting month to the earliest, as MM.yyyy: November
            // 2024 first, then March 2024. The July row falls between them and is left out, and
            // days are ignored.
            Assert.Equal("11.2024 - 03.2024", result.Period["Period"]);
        }

        [Fact]
        public void TransactionKinds_WithNoDocuments_AreZeroWithNoPeriod()
        {
            var result = new TelemetryDataRepository(null, null, new DocumentCounts()).GetDocumentsTransactionKindsCountFromLast12MonthsFiltered();

            // With no rows, each register type still has a key with count 0, and the label is
            // "---" instead of a date range.
            Assert.Equal(0, result.Counts[RegisterType.Sale]);
            Assert.Equal(0, result.Counts[RegisterType.Purchase]);
            Assert.Equal("---", result.Period["Period"]);
        }

        [Fact]
        public void TaskData_OfATaskThatIsNoSqlTask_IsNull()
        {
            var task = new TelemetryTaskDTO { Id = 1, TaskType = "XML", TaskData = "SELECT 1" };

            // A task typed "XML" gives null even though its TaskData holds SQL text.
            Assert.Null(new TelemetryDataRepository(null, null, new DocumentCounts()).ReadTaskData(task));
        }
    }
}
