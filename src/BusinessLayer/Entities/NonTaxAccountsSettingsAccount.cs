namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// An account chosen in the non-tax accounts settings.
    /// </summary>
    public class NonTaxAccountsSettingsAccount
    {
        public string Account { get; set; }
    }
}
