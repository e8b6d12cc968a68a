namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    /// <summary>
    /// Currency of a plan's amounts.
    /// </summary>
    public enum Currency
    {
        Zl
    }
}
