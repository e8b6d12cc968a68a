/*
 * Sides a record can take; additional items book Due or Have alone.
 */
namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    public enum DocumentSideEnum : short
    {
        Debit,
        Credit,
        Both,
        Our,
        Due,
        Have
    }
}
