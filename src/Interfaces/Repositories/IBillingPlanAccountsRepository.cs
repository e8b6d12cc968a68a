/*
 * Contract for the per-year accounts that billing plans use. It reads them, counts them, updates
 * them in bulk, copies them from a previous year and checks whether they exist.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Models;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The accounts billing plans are created on, per year.
    /// </summary>
    public interface IBillingPlanAccountsRepository
    {
        bool CheckIfAccountExists(AccountIdentifier account, short yearId);

        IEnumerable<RMK_BillingPlanAccount> ReadAllForYearId(short yearId);

        int ReadNumberOfRmkCreationAccountsForYear(short yearId);

        void CopyCreationAccountsFromPreviousYear(short currentYearId, short previousYearId);

        void Update(IEnumerable<RMK_BillingPlanAccount> accounts);

        /// <summary>
        /// Overload of the single-account check that takes a list and returns one bool for the
        /// whole list.
        /// </summary>
        bool CheckIfAccountExists(List<AccountIdentifier> accounts, short yearId);
    }
}
