/*
 * Adds a short document year id to the account tree fields.
 */
namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public class BillingPlanCreationDocBase : BillingPlanTreeDocBase
    {
        public short DocumentYearId { get; set; }
    }
}
