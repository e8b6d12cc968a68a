/*
 * Contract for chart-of-accounts lookups by year. It reads single accounts by their text and
 * accounts with their balance and profit-and-loss arrangement branches. It also checks whether an
 * exact account or a mask exists, checks levels, and reads synthetics and whole-year lists.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The chart of accounts: accounts of a year, their branches, synthetics and checks.
    /// </summary>
    public interface IAccountsPlanRepository
    {
        AccountsPlanDTO GetByYearAndAccountString(int yearId, string account);

        List<AccountWithArrangementsDTO> GetAccountsWithBranches(IEnumerable<int> accountsIds, int yearId, int balanceArrangementId, int profitAndLossArrangementId);

        bool CheckIfAccountExistInSpecificYear(int yearId, string account);

        bool CheckIfMaskTargetsAnyAccountInSpecificYear(int yearId, string account);

        List<string> FindAccountsOverDeclaredLevel(List<string> accountList, int maxLevel);

        void OptimizeReadingAfterAccountsPlanCreation();

        /// <summary>
        /// The year id is short here but int in most other members, so callers holding an int need
        /// a cast.
        /// </summary>
        List<AccountsPlanDTO> GetSyntheticsByYearAndAccounts(short yearId, List<string> accounts, bool skipLowerThan100);

        int? GetSpecialAccountSyntheticByYearAndType(short yearId, int type);

        List<AccountsPlanDTO> GetAccountsByYear(int yearId);
    }
}
