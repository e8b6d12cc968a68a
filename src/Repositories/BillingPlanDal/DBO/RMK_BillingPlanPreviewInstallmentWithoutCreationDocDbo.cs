/*
 * Installment preview variant keyed by the plan's Guid BillingPlanId instead of an int Id.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public  class RMK_BillingPlanPreviewInstallmentWithoutCreationDocDbo : BillingPlanPreviewInstallmentBase
    {
        public Guid BillingPlanId { get; set; }
    }
}
