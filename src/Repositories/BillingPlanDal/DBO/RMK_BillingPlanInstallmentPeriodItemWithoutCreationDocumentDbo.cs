/*
 * Adds no members to the installment item base; it is that type under its own name.
 */
namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public class RMK_BillingPlanInstallmentPeriodItemWithoutCreationDocumentDbo : BillingPlanInstallmentPeriodItemBase
    {

    }
}
