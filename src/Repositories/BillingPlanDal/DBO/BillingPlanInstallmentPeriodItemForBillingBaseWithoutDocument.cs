/*
 * Extends the billing item with the plan's Guid id, date, cost and description, and adds none of
 * the numeric dokTworz fields found in the sibling type.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public class BillingPlanInstallmentPeriodItemForBillingBaseWithoutDocument : BillingPlanInstallmentPeriodItemForBillingBase
    {
        public Guid BillingPlanId { get; set; }

        public DateTime BillingPlanDate { get; set; }

        public double BillingPlanCost { get; set; }

        public string BillingPlanDescription { get; set; }
    }
}
