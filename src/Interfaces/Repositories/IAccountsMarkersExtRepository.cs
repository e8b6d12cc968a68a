/*
 * Saves two KR marker strings for a batch of accounts in one year, and reads a year's overridden
 * markers for accounting model export.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.Interfaces.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Overridden (per-year) KR markers of accounts.
    /// </summary>
    public interface IAccountsMarkersExtRepository
    {
        /// <summary>
        /// Each tuple pairs an account id with its account text.
        /// </summary>
        List<AccountMarkersExtDTO> SaveAccountsMarkers(List<(int AccountId, string Account)> accountsIds, short yearId, string markerKR1, string markerKR2);

        List<AccountingModelAccountMarkersDTO> GetOverriddenAccountsMarkersKRForAccountingModelExport(int sourceYearId);
    }
}
