namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Account of the billing plans (FK.RMK_BillingPlanAccounts).
    /// </summary>
    public class RMK_BillingPlanAccount
    {
        public int Id { get; set; }
        public string ParrentAccountName { get; set; }
        public string Account { get; set; }
        public short RokId { get; set; }
        public string FullAccountName { get; set; }
        public bool CanCreate { get; set; }
    }
}
