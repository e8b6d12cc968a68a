/*
 * Reads an account's six-part sort key to tell whether it is set at all and how deep it goes,
 * where zero in any part means that level is empty.
 */
using PrilaDex.FK.Api.BusinessLayer.Interfaces;
using System;

namespace PrilaDex.FK.Api.DAL.Helpers
{
    public static class AccountSortExtensions
    {
        public static bool HasValue(this IAccountSort accountSort)
        {
            return accountSort != null && accountSort.Sort0 != 0;
        }

        public static int GetLevel(this IAccountSort accountSort)
        {
            if (! accountSort.HasValue())
            {
                return -1;
            }

            var sortTable = new[] { accountSort.Sort0, accountSort.Sort1, accountSort.Sort2, accountSort.Sort3, accountSort.Sort4, accountSort.Sort5 };
            var firstNullValuePosition = Array.FindIndex(sortTable, x => x == 0);

            // FindIndex finds the first zero. For example, Sort0=201, Sort1=3, Sort2=0 gives 2, so
            // the level is 1. With no zero the level is 5. Nonzero parts after a zero are ignored.
            return firstNullValuePosition == -1 ? 5 : firstNullValuePosition - 1;
        }
    }
}
