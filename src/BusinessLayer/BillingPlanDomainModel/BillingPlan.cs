using System.Collections.Generic;

namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    /// <summary>
    /// Billing plan (RMK) of the bookkeeping.
    /// </summary>
    public class BillingPlan
    {
        /// <summary>
        /// Ids of the financial year's cost schemes (FROK.koszty) that keep costs both by type and
        /// by function, so that the plan books through the automatic accounts.
        /// </summary>
        public static readonly IReadOnlyCollection<short> CostSchemaIdsForAutomaticAccounts = new short[] { 2 };
    }
}
