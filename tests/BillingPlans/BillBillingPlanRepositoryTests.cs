/*
 * Tests BillBillingPlanRepository built from FakeDates, a shared ITGInitializer, an error check
 * that always allows the run to continue, and a plan repository that records its
 * ReadDimensionedItems calls and returns no items. The tests show that building the repository
 * sets the integration object's date to the posting date. With no plans it returns Nothing without
 * reading anything. Otherwise it reads the dimensioned items once for all the plans and the month,
 * then goes on to the month's rows and the document. With FakeServer answering, the last command
 * sent is an UPDATE of [FK].[rozliczeniaMiedzyokr] carrying the first day of the month.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PrilaDex.Dimensioning.Services;
using PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.DAL.ITG;
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal;
using PrilaDex.FK.Api.DAL.Tests.Integration;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories.BillingPlanDal;
using PrilaDex.FK.Api.Interfaces.Services;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.BillingPlans
{
    public class BillBillingPlanRepositoryTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own ITGInitializer,
        /// shared by every repository that Repository() builds, and can inspect its ITG afterwards.
        /// </summary>
        private readonly ITGInitializer itg = new ITGInitializer(new FakeDatabaseManager(), new FakeLogin());
        private readonly PlansReadForBilling plans = new PlansReadForBilling();

        public BillBillingPlanRepositoryTests()
        {
            TestSupport.UseOfflineSqlServer();
        }

        private BillBillingPlanRepository Repository()
        {
            // Each call builds a new repository over the same itg and plans, so any reads it makes
            // collect in plans.Reads.
            return new BillBillingPlanRepository(new FakeDates(), itg, new AllowAll(), plans);
        }

        [Fact]
        public void IntegrationObject_WorksOnThePostingDate()
        {
            // Building the repository is enough to set the date; the instance itself is not
            // needed.
            Repository();

            Assert.Equal(new FakeDates().GetCurrentPostingDate(), itg.ITG.CurrentDate);
        }

        [Fact]
        public void NoPlans_BillNothing_WithoutReadingAnything()
        {
            // With an empty list the result is Nothing and plans.Reads stays empty, which shows
            // the repository returns before it reads anything.
            var result = Repository().BillInstallmentPeriod(new List<BillingPlanId>(), Plans.March, "RMK 03", new DocumentDefinitionDTO());

            Assert.Equal(BillBillingPlanResult.Nothing, result);
            Assert.Empty(plans.Reads);
        }

        /// <summary>
        /// The month's rows come from the database, which isn't there; the document opened for
        /// them is then released through COM (Marshal.ReleaseComObject), which refuses the
        /// stand-in here.
        /// </summary>
        [Fact]
        public void Plans_ReadTheirDimensionedItemsForTheMonth_ThenTheirRows_AndReleaseTheDocument()
        {
            // One plan keyed by its creation record and one keyed by a Guid, billed together in
            // one call.
            var ids = new List<BillingPlanId> { Plans.Plan().BillingPlanId, Plans.Plan(withoutDocument: true).BillingPlanId };

            // Record.Exception catches the failure so the read made before it can still be
            // checked.
            var released = Record.Exception(() => Repository().BillInstallmentPeriod(ids, Plans.March, "RMK 03", new DocumentDefinitionDTO()));

            // A single read that carries the very same list and March as the period date: both
            // plans are read in one call, not one call per plan.
            Assert.Equal((ids, (DateTime?)Plans.March), Assert.Single(plans.Reads));
            // The failure must come from Marshal.ReleaseComObject and must pass through
            // BillInstallmentPeriods, so the document is released even after reading the rows
            // fails.
            Assert.Equal(nameof(Marshal.ReleaseComObject), released?.TargetSite?.Name);
            Assert.Contains(nameof(BillBillingPlanRepository.BillInstallmentPeriod) + "s", released.StackTrace);
        }

        [Fact]
        public void APlanBilledOnAnyDayOfTheMonth_MarksTheMonthsRowsWithTheDocument()
        {
            // The TransactionScope is disposed without Complete, so any work enlisted in it is
            // rolled back.
            using (new System.Transactions.TransactionScope())
            using (var server = FakeServer.Start())
            {
                // Tables queued on the server answer the repository's queries in order; this
                // single table serves as the month's rows for the plan.
                server.Tables.Enqueue(FakeServer.Table("dokTworz kwotaTworz id strona zapisTworzSynt zapisTworzPoz1 zapisTworzPoz2 zapisTworzPoz3 zapisTworzPoz4 zapisTworzPoz5 data kwota tresc dokRozliczId dokRozliczRokId zapisRozliczIdDlaRozliczen dokRozliczBufor zapisRozliczSynt zapisRozliczPoz1 zapisRozliczPoz2 zapisRozliczPoz3 zapisRozliczPoz4 zapisRozliczPoz5 korekta stan uwagi dokTworzId dokTworzRokId zapisTworzIdDlaRozliczen dokTworzBufor",
                    new object[] { "PK 1", 100d, 1, (short)0, 640, 1, 0, 0, 0, 0, Plans.March, 100d, "Rata", 0, (short)0, 0, (byte)0, 402, 1, 3, 0, 0, 0, false, (byte)0, "", 12, (short)5, 7, (byte)0 }));

                // Billing on 15 March; exceptions after the update are ignored because only the
                // commands sent are checked.
                Record.Exception(() => Repository().BillInstallmentPeriod(new List<BillingPlanId> { Plans.Plan().BillingPlanId }, Plans.March.AddDays(14), "RMK 03", new DocumentDefinitionDTO()));

                // Even though the billing date is the 15th, the UPDATE is the last command sent
                // and its p3 holds "20240301", the first day of the month as yyyyMMdd.
                var update = server.Commands[server.Commands.Count - 1];
                Assert.StartsWith("UPDATE [FK].[rozliczeniaMiedzyokr]", update.Text);
                Assert.Equal("20240301", update.Parameters["p3"]);
            }
        }

        private class AllowAll : ICheckErrorsService
        {
            /// <summary>
            /// Returns true for any errors and warnings, so the repository never stops at this
            /// check.
            /// </summary>
            public bool AllowContinue(IList<string> errors, IList<string> warnings, string title) => true;
        }

        private class PlansReadForBilling : IBillingPlanRepository
        {
            /// <summary>
            /// Stores the enumerable passed in, so a test can match it against the caller's own
            /// list.
            /// </summary>
            public readonly List<(IEnumerable<BillingPlanId>, DateTime?)> Reads = new List<(IEnumerable<BillingPlanId>, DateTime?)>();

            public IEnumerable<RmkItem> ReadDimensionedItems(IEnumerable<BillingPlanId> planIds, DateTime? periodDate = null)
            {
                Reads.Add((planIds, periodDate));
                // No dimensioned items, so billing goes on to the rows without any item data.
                return new RmkItem[0];
            }

            /// <summary>
            /// These members throw NotSupportedException, so an unexpected call fails the test.
            /// </summary>
            public void Create(BillingPlan billingPlan) => throw new NotSupportedException();
            public void UpdateBillingPlan(BillingPlan billingPlan) => throw new NotSupportedException();
            public void Confirm(IEnumerable<BillingPlanId> billingPlanIds) => throw new NotSupportedException();
            public void Unlock(IEnumerable<BillingPlanId> billingPlanIds) => throw new NotSupportedException();
            public bool CanDeleteBillingPlan(BillingPlanId billingPlanId) => throw new NotSupportedException();
            public void Delete(BillingPlanId billingPlanId) => throw new NotSupportedException();
            public BillingPlan Read(BillingPlanId billingPlanId) => throw new NotSupportedException();
            public BillBilingPlanDimensioningStatus ReadDimensionsStatus(BillingPlanId planId, DateTime? periodDate = null) => throw new NotSupportedException();
        }
    }
}
