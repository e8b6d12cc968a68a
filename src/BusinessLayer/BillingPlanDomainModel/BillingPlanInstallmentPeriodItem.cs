namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    /// <summary>
    /// An instalment of a month: the account it is settled to, its value and description.
    /// </summary>
    public class BillingPlanInstallmentPeriodItem
    {
        public BillingPlanInstallmentPeriodItem(DocumentAccount account, decimal value, string description)
        {
            Account = account;
            Value = value;
            Description = description;
        }

        public DocumentAccount Account { get; }

        public decimal Value { get; }

        public string Description { get; }
    }
}
