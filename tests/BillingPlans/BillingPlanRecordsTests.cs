/*
 * Tests the creation-account, creation-record and preview repositories. Where SQL Server cannot
 * answer, most checks only prove that a call reached the database, through
 * Plans.GoesToTheDatabase. Account existence is also checked against tables queued on FakeServer.
 * Those checks show that an account counts only with no sub-account below it, that a "*" segment
 * matches any value, and that a list passes only if every number is found. Each SQL text is
 * formatted with the values its caller supplies and must name a column for every property of its
 * row type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal;
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;
using PrilaDex.FK.Api.Interfaces.Models;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.BillingPlans
{
    /// <summary>
    /// Creation accounts, creation records and the preview.
    /// </summary>
    public class BillingPlanRecordsTests
    {
        public BillingPlanRecordsTests()
        {
            TestSupport.UseOfflineSqlServer();
        }

        [Fact]
        public void CreationAccount_WithoutANumber_DoesNotExist_WithoutAskingTheDatabase()
        {
            var accounts = new BillingPlanAccountsRepository();

            // No server is running here, so a query would throw; getting false back shows these
            // cases are settled first. A null identifier, a blank number, or any null or
            // number-less entry in a list gives false, even when the other entries, such as 640,
            // are valid.
            Assert.False(accounts.CheckIfAccountExists((AccountIdentifier)null, 5));
            Assert.False(accounts.CheckIfAccountExists(new AccountIdentifier { Number = " " }, 5));
            Assert.False(accounts.CheckIfAccountExists(new List<AccountIdentifier> { new AccountIdentifier { Number = "640" }, null }, 5));
            Assert.False(accounts.CheckIfAccountExists(new List<AccountIdentifier> { new AccountIdentifier { Number = "640" }, new AccountIdentifier() }, 5));
        }

        [Fact]
        public void CreationAccount_MustBeALeafAccountOfTheYear_AndTheWholeNumberMustMatch()
        {
            var accounts = new BillingPlanAccountsRepository();
            // Each call starts its own FakeServer and queues the year-5 accounts 201, 201-2 and
            // 201-2-28, all marked CanCreate; disposing ends the server after the check.
            Func<string, bool> single = number =>
            {
                using (var server = FakeServer.Start())
                {
                    server.Tables.Enqueue(FakeServer.Table("Id RokId FullAccountName CanCreate", new object[] { 1, (short)5, "201", true }, new object[] { 2, (short)5, "201-2", true }, new object[] { 3, (short)5, "201-2-28", true }));
                    return accounts.CheckIfAccountExists(new AccountIdentifier { Number = number }, 5);
                }
            };
            // The list check gets a table holding only 201-2-28.
            Func<string[], bool> list = numbers =>
            {
                using (var server = FakeServer.Start())
                {
                    server.Tables.Enqueue(FakeServer.Table("Id RokId FullAccountName CanCreate", new object[] { 3, (short)5, "201-2-28", true }));
                    return accounts.CheckIfAccountExists(numbers.Select(n => new AccountIdentifier { Number = n }).ToList(), 5);
                }
            };

            // 201-2-28 matches exactly and 201-*-28 matches through the "*" segment; 201-2 exists
            // but has 201-2-28 beneath it, so it is refused.
            Assert.True(single("201-2-28"));
            Assert.True(single("201-*-28"));
            Assert.False(single("201-2"));
            Assert.True(list(new[] { "201-2-28" }));
            Assert.True(list(new[] { "201-*-28" }));
            // 201-2 is not in the table at all, so one unmatched number makes the whole list
            // false.
            Assert.False(list(new[] { "201-2-28", "201-2" }));
        }

        [Fact]
        public void CreationAccounts_AreRead_Counted_Copied_AndUpdated_InTheDatabase()
        {
            var accounts = new BillingPlanAccountsRepository();

            // Each of the four operations must issue its query and fail there with SqlException.
            Plans.GoesToTheDatabase(() => accounts.ReadAllForYearId(5));
            Plans.GoesToTheDatabase(() => accounts.ReadNumberOfRmkCreationAccountsForYear(5));
            Plans.GoesToTheDatabase(() => accounts.CopyCreationAccountsFromPreviousYear(5, 4));
            Plans.GoesToTheDatabase(() => accounts.Update(new[] { new BusinessLayer.Entities.RMK_BillingPlanAccount { Id = 1, CanCreate = true } }));
        }

        [Fact]
        public void CreationRecords_AreReadFromTheDatabase()
        {
            var records = new BillingPlanCreationRecordsRepository();

            Plans.GoesToTheDatabase(() => records.ReadAllForYear(5));
            Plans.GoesToTheDatabase(() => records.CanShowAllAccounts(5));
            Plans.GoesToTheDatabase(() => records.ReadAllWithAcountsForYear(5, true));
            Plans.GoesToTheDatabase(() => records.ReadCorrectionRecordsFor(new[] { 640, 1 }, 3, 5));
        }

        [Fact]
        public void Preview_NeedsMonths_AndReadsThePlansOfTheirRangeFromTheDatabase()
        {
            var preview = new BillingPlanPreviewRecordsRepository(null);

            // An empty array of months is refused with InvalidOperationException before any query.
            Assert.Throws<InvalidOperationException>(() => preview.ReadAllFor(new DateTime[0]));
            // The months are passed out of order, April before March; ToList enumerates the result
            // so the query runs even if ReadAllFor defers it.
            Plans.GoesToTheDatabase(() => preview.ReadAllFor(new[] { new DateTime(2024, 4, 1), Plans.March }).ToList());
        }

        /// <summary>
        /// Each entry is a SQL text, the row type its results are read into, and the values its
        /// caller formats into it. For example, the preview without documents takes "20240301" to
        /// "20240430", the first day of March to the last day of April as yyyyMMdd.
        /// </summary>
        public static TheoryData<string, Type, object[]> SqlTexts => new TheoryData<string, Type, object[]>
        {
            { SqlResources.BillingPlanCreationDocs, typeof(BillingPlanCreationDocDbo), new object[] { (short)5 } },
            { SqlResources.BillingPlanCreationShowAllAccounts, typeof(BillingPlanCreationShowAllAccountsDbo), new object[] { (short)5 } },
            { SqlResources.BillingPlanCreationDocsWithAccounts, typeof(BillingPlanCreationDocWithAccountDbo), new object[] { (short)5, false } },
            { SqlResources.BillingPlanPreviewData, typeof(BillingPlanDataDbo), new object[] { 12, (short)5, 7 } },
            { SqlResources.BillingPlanPreviewsWithoutDocs, typeof(BillingPlanPreviewWithoutCreationDocDbo), new object[] { "20240301", "20240430" } }
        };

        /// <summary>
        /// Each text takes the values its caller formats in, and selects a column for every
        /// property of the row it is read into.
        /// </summary>
        [Theory]
        [MemberData(nameof(SqlTexts))]
        public void SqlTexts_TakeTheirCallersValues_AndSelectEveryColumnOfTheirRows(string text, Type row, object[] values)
        {
            // string.Format fills the {0}, {1} and other placeholders in order; a placeholder
            // index beyond values throws FormatException.
            var sql = string.Format(text, values);

            Assert.DoesNotContain("{", sql);
            // Every value must appear in the text. Bools are searched for in quotes, because
            // bool.ToString gives "False", so false must appear as 'False'.
            Assert.All(values, v => Assert.Contains(v is bool ? $"'{v}'" : v.ToString(), sql));
            // Every property name must follow "AS " or "p." as a whole word, so a property YearId
            // needs "AS YearId" or "p.YearId".
            Assert.All(row.GetProperties(), p => Assert.Matches($@"(\bAS |\bp\.){p.Name}\b", sql));
        }
    }
}
