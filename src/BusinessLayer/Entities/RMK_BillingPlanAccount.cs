namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Account of the billing plans (FK.RMK_BillingPlanAccounts).
    /// </summary>
    public class RMK_BillingPlanAccount
    {
        public int Id { get; set; }
        /// <summary>The account one level up: the full name before its last '-', none for a synthetic account.</summary>
        public string ParrentAccountName
        {
            get
            {
                int lastDash = FullAccountName?.LastIndexOf('-') ?? -1;
                return lastDash > 0 ? FullAccountName.Substring(0, lastDash) : null;
            }
        }
        public string Account { get; set; }
        public short RokId { get; set; }
        public string FullAccountName { get; set; }
        public bool CanCreate { get; set; }
    }
}
