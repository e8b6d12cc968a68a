/*
 * Wraps one nullable flag, so null is a third state alongside true and false.
 */
namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public class BillingPlanCreationShowAllAccountsDbo
    {
        public bool? Allow { get; set; }
    }
}
