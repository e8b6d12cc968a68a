using System.Collections.Generic;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Settings of the non-tax accounts of a year (main or virtual): the accounts chosen.
    /// </summary>
    public class NonTaxAccountsSettings
    {
        public List<NonTaxAccountsSettingsAccount> Accounts { get; set; }
    }
}
