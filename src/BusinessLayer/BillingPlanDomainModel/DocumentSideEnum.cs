namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    public enum DocumentSideEnum
    {
        Debit,
        Credit,
        Both,
        Our,
        Due,
        Have
    }
}
