/*
 * Tests BillingPlanRepository with plans built by Plans, keyed either by their creation record or
 * by a Guid. Valid plans must reach the database when they are created, updated, confirmed,
 * unlocked, checked for deletion, deleted and read. A plan with an account that is not a
 * well-formed number must throw BusinessException before any query. Dimension status, dimensioned
 * items for plans that have none, an empty confirm and the 4xx number check all return without
 * reaching the database.
 */
using System;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel;
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.BillingPlans
{
    public class BillingPlanRepositoryTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh repository.
        /// </summary>
        private readonly BillingPlanRepository repository = new BillingPlanRepository();

        public BillingPlanRepositoryTests()
        {
            TestSupport.UseOfflineSqlServer();
        }

        [Fact]
        public void CreateAndUpdate_MapThePlan_ThenSaveItInTheDatabase_WithAndWithoutCreationDocument()
        {
            // A one-sided additional account only needs the account of its side.
            var plans = new[]
            {
                Plans.Plan(automatic: Plans.Additional(have: null, side: DocumentSideEnum.Due)),
                Plans.Plan(withoutDocument: true, onDemand: Plans.Additional(due: "", side: DocumentSideEnum.Have))
            };

            // Each plan goes through both Create and UpdateBillingPlan, and both must reach the
            // database.
            foreach (var plan in plans)
            {
                Plans.GoesToTheDatabase(() => repository.Create(plan));
                Plans.GoesToTheDatabase(() => repository.UpdateBillingPlan(plan));
            }
        }

        /// <summary>
        /// Each plan has one bad account: "402-x" with a non-numeric segment, an empty account on
        /// the Have side that a Have-sided item needs, "402--1" with an empty segment, and a blank
        /// creation account.
        /// </summary>
        public static TheoryData<BillingPlan> InvalidAccounts => new TheoryData<BillingPlan>
        {
            Plans.Plan(automatic: Plans.Additional(due: "402-x")),
            Plans.Plan(withoutDocument: true, onDemand: Plans.Additional(have: "", side: DocumentSideEnum.Have)),
            Plans.Plan(itemAccount: "402--1"),
            Plans.Plan(creationAccount: " ")
        };

        [Theory]
        [MemberData(nameof(InvalidAccounts))]
        public void CreateAndUpdate_StopOnAnAccountThatIsNoNumber_BeforeTheDatabase(BillingPlan plan)
        {
            // BusinessException rather than SqlException shows the account check runs before any
            // query, for both create and update.
            Assert.Throws<BusinessException>(() => repository.Create(plan));
            Assert.Throws<BusinessException>(() => repository.UpdateBillingPlan(plan));
        }

        [Fact]
        public void ConfirmUnlockCanDeleteDeleteAndRead_CallTheDatabase_ForBothKindsOfPlan()
        {
            // The same five calls are tried with an id keyed by a creation record and with one
            // keyed by a Guid.
            foreach (var id in new[] { Plans.Plan().BillingPlanId, Plans.Plan(withoutDocument: true).BillingPlanId })
            {
                Plans.GoesToTheDatabase(() => repository.Confirm(new[] { id }));
                Plans.GoesToTheDatabase(() => repository.Unlock(new[] { id }));
                Plans.GoesToTheDatabase(() => repository.CanDeleteBillingPlan(id));
                Plans.GoesToTheDatabase(() => repository.Delete(id));
                Plans.GoesToTheDatabase(() => repository.Read(id));
            }

            // An empty id list returns without throwing, so no query is issued for it.
            repository.Confirm(Enumerable.Empty<BillingPlanId>());
        }

        [Fact]
        public void DimensionsStatus_OfAPlanWithoutDimensionedItems_HasNoDimensions_AndNoneMissing()
        {
            var plan = Plans.Plan(withoutDocument: true).BillingPlanId;

            var status = repository.ReadDimensionsStatus(plan, Plans.March);

            Assert.Empty(repository.ReadDimensionedItems(new[] { plan, Plans.Plan().BillingPlanId }));
            // With no dimensioned items there are no dimensions, and nothing required is unset, so
            // areRequiredDimensionsSet is true.
            Assert.False(status.areDimensions);
            Assert.True(status.areRequiredDimensionsSet);
            // A null id list throws ArgumentNullException instead of giving an empty result.
            Assert.Throws<ArgumentNullException>(() => repository.ReadDimensionedItems(null));
        }

        [Theory]
        [InlineData("401", true)]
        [InlineData("1402", false)]
        [InlineData("4010", false)]
        [InlineData("301", false)]
        [InlineData("40", false)]
        public void Is4xxAccountNumber_IsAFourAndTwoDigitsAndNothingElse(string number, bool is4xx)
        {
            // "401" is the only match: "1402" and "4010" have four digits, "40" has two, and "301"
            // starts with 3.
            Assert.Equal(is4xx, Repositories.BillingPlanDal.Consts.Is4xxAccountNumber(number));
        }
    }
}
