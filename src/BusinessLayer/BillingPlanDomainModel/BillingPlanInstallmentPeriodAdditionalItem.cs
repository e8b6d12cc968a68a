namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    /// <summary>
    /// An additional account booking of a month: due and have amounts and accounts, and the one
    /// side it books alone (Due or Have), or none when it books both.
    /// </summary>
    public class BillingPlanInstallmentPeriodAdditionalItem
    {
        public BillingPlanInstallmentPeriodAdditionalItem(decimal dueCost, string dueAccount, decimal haveCost, string havAccount, DocumentSideEnum? divisionSide)
        {
            DueCost = dueCost;
            DueAccount = dueAccount;
            HaveCost = haveCost;
            HavAccount = havAccount;
            DivisionSide = divisionSide;
        }

        public decimal DueCost { get; }

        public string DueAccount { get; }

        public decimal HaveCost { get; }

        public string HavAccount { get; }

        public DocumentSideEnum? DivisionSide { get; }
    }
}
