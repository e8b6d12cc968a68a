using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.DAL.Helpers;
using PrilaDex.FK.Api.DAL.Mappers;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Z.EntityFramework.Plus;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public partial class AccountingTurnoversTreeCardIndexRepository : IAccountingTurnoversTreeCardIndexRepository
    {
        private static string FormatAccountName(string accountName, int maxLength = 999)
        {
            // Null or short names pass through unchanged inside brackets, so null gives "[]". A
            // 1000-character name with the default limit of 999 becomes its first 999 characters
            // plus "..." inside brackets.
            return "["+(accountName?.Length > maxLength
                ? accountName.Substring(0, maxLength) + "..."
                : accountName)+new String(']', 1);
        }

        /// <summary>
        /// Registers Z.EntityFramework.Plus query filters on this context, so every later query on
        /// these entity sets is narrowed by fiscal year, accounts, buffer, period end, year-end
        /// transfer, off-balance type and currency. Filters on the same type stack as an AND.
        /// </summary>
        private static void AttachFilters(FkApiDbContext context, AccountingTurnoverQueryFilter filter)
        {
            context.Filter<AccountsEntity>(x => x.Where(y => y.RokId.Equals(filter.YearId)));
            context.Filter<RecordsForTurnovers>(x => x.Where(y => y.RokId.Equals(filter.YearId)));
            context.Filter<AccountingTurnoversBOOR_Accounts>(x => x.Where(y => y.RokId.Equals(filter.YearId)));
            context.Filter<AccountingTurnoversBOOR_Transactions>(x => x.Where(y => y.RokId.Equals(filter.YearId)));
            context.Filter<AccountingTurnoversBOOR_Records>(x => x.Where(y => y.RokId.Equals(filter.YearId)));
            
            context.Filter<AccountsEntity>(
                    x => x.FilterAccountsToSearch(filter.AccountFilters));
            context.Filter<RecordsForTurnovers>(
                x=>x.FilterAccountsToSearch(filter.AccountFilters));
            context.Filter<AccountingTurnoversBOOR_Accounts>(
                x=>x.FilterAccountsToSearch(filter.AccountFilters));
            context.Filter<AccountingTurnoversBOOR_Transactions>(
                x=>x.FilterAccountsToSearch(filter.AccountFilters));
            context.Filter<AccountingTurnoversBOOR_Records>(
                x=>x.FilterAccountsToSearch(filter.AccountFilters));

            #region [ QUERY_FILTER_BUFFER ]

            
            // Zrodlo value 0 is always included; 1 is added only when buffered entries are
            // requested.
            var withBuffer = new List<byte> { 0 };
            if (filter.WithBuffer)
            {
                withBuffer.Add(1);
            }

            // The list is captured by the lambda, so it must be complete before any query on the
            // context runs.
            context.Filter<RecordsForTurnovers>(x =>
                x.Where(y => withBuffer.Contains(y.Zrodlo))
            );
            #endregion
            #region [ QUERY_FILTER_PERIODTO ]

            // Postings are cut by DataOkr while the BOOR sets use OperationDate; both are
            // inclusive of PeriodTo.
            context.Filter<RecordsForTurnovers>(x =>
                x.Where(y => y.DataOkr <= filter.PeriodTo)
            );

            context.Filter<AccountingTurnoversBOOR_Accounts>(x =>
                x.Where(y => y.OperationDate <= filter.PeriodTo)
            );
            context.Filter<AccountingTurnoversBOOR_Transactions>(x =>
                x.Where(y => y.OperationDate <= filter.PeriodTo)
            );
            context.Filter<AccountingTurnoversBOOR_Records>(x =>
                x.Where(y => y.OperationDate <= filter.PeriodTo)
            );

            #endregion

            #region [ QUERY_FILTER_YEARENDTRANSFER ]

            
            // PrzeksKR value 0 is always kept; 1 is added only when year-end transfers are
            // included.
            var withYearEndTransfer = new List<short> { 0 };
            if (filter.WithYearEndTransfer)
            {
                withYearEndTransfer.Add(1);
            }

            context.Filter<RecordsForTurnovers>(x =>
                x.Where(y => withYearEndTransfer.Contains(y.PrzeksKR))
            );

            #endregion

            #region [ QUERY_FILTER_BALANCEANDOFFBALANCEACCOUNTS ]

            // Off-balance accounts are dropped by keeping only Typ greater than 0.
            if (!filter.WithOffBalanceAccounts)
            {
                context.Filter<AccountsEntity>(x =>
                    x.Where(y => y.Typ > 0)
                );
            }

            #endregion

            #region [ QUERY_FILTER_CURRENCY ]
            switch (filter.CurrencyFilterMode)
            {
                case AccountingTurnoverQueryFilter.CurrencyFilterModeEnum.ForeignCurrency:
                    context.Filter<RecordsForTurnovers>(x =>
                        x.Where(y => y.Waluta == filter.ForeignCurrency)
                    );
                    context.Filter<AccountingTurnoversBOOR_Transactions>(x =>
                        x.Where(y => y.Currency == filter.ForeignCurrency)
                    );
                    context.Filter<AccountingTurnoversBOOR_Records>(x =>
                        x.Where(y => y.Currency == filter.ForeignCurrency)
                    );
                    break;
                // Only postings get the null-currency filter; the BOOR sets stay unfiltered in
                // this mode.
                case AccountingTurnoverQueryFilter.CurrencyFilterModeEnum.Zl:
                    context.Filter<RecordsForTurnovers>(x =>
                        x.Where(y => y.Waluta == null)
                    );
                    break;
                case AccountingTurnoverQueryFilter.CurrencyFilterModeEnum.All:
                    break;
                // Any enum value without a case fails here instead of leaving currency unfiltered.
                default:
                    throw new ArgumentOutOfRangeException(nameof(filter.CurrencyFilterMode), filter.CurrencyFilterMode, null);
            }

            #endregion
        }
    }
}
