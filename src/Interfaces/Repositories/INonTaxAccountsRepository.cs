/*
 * Declares settings and balance reads for non-tax accounts by short year id. The main, virtual and
 * records reads share the same flags for buffer, financial results and accumulation, plus a period
 * date. Settings are written separately for the main and the virtual accounts.
 */
using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Non-tax accounts: their main and virtual settings, balances, records and view settings.
    /// </summary>
    public interface INonTaxAccountsRepository
    {
        NonTaxAccountsSettings ReadOrCreateMainAccountsSettings(short yearId);

        IEnumerable<NonTaxAccountDTO> ReadMainAccounts(short yearId, bool includeBuffer, bool includeFinancialResults, bool accumulated, DateTime period, int userId);

        IEnumerable<NonTaxAccountDTO> ReadVirtualAccounts(short yearId, bool includeBuffer, bool includeFinancialResults, bool accumulated, DateTime period, int userId);

        void UpdateAccountsMainSettings(NonTaxAccountsSettings settings, short yearId);

        void UpdateAccountsVirtualSettings(NonTaxAccountsSettings settings, short yearId);

        void UpdateNonTaxAccountsParamsViewSettings(NonTaxAccountsParamsViewSettings settings, short yearId, int useId);

        NonTaxAccountsParamsViewSettings ReadNonTaxAccountsParamsViewSettings(short yearId, int useId);

        /// <summary>
        /// Takes the settings as a string rather than a NonTaxAccountsSettings object, and takes no
        /// user id.
        /// </summary>
        IEnumerable<NonTaxAccountsRecordsDTO> ReadAccountsWithRecords(string settings, short yearId, bool includeBuffer, bool includeFinancialResults, bool accumulated, DateTime period);
    }
}
