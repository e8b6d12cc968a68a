using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using LinqKit;
using PrilaDex.Common.Tools.Helpers;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.DAL.Helpers;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public partial class AccountingTurnoversTreeCardIndexRepository : IAccountingTurnoversTreeCardIndexRepository
    {
        /// <summary>
        /// The returned query still runs on the server. The kwota selector picks which amount
        /// column is summed, so it must be an expression the provider can translate.
        /// </summary>
        private static IQueryable<AccountingTurnoversCalculationUnion> GetSummedRecordsQueryable(FkApiDbContext context, AccountingTurnoverQueryFilter queryFilter, Expression<Func<RecordsForTurnovers, decimal>> kwotaExpression)
        {
            // Strona 0 is taken as the debit side and 1 as the credit side. The period branches
            // keep only rows with DataOkr on or after PeriodFrom. The year-to-date branches below
            // have no date bound, so they cover every row that passes the parent-account filter.
            var debitForPeriod = context.RecordsForTurnovers.AsNoTracking().AsExpandable().FilterAllChildAccounts(queryFilter.ParentAccountSort)
                .Where(x => x.Strona.Equals((short)0) && x.DataOkr >= queryFilter.PeriodFrom)
                .GroupBy(x => new { x.RokId, x.Syntetyka, x.Poziom1, x.Poziom2, x.Poziom3, x.Poziom4, x.Poziom5 })
                .Select(record => new
                {
                    record.Key.RokId,
                    record.Key.Syntetyka,
                    record.Key.Poziom1,
                    record.Key.Poziom2,
                    record.Key.Poziom3,
                    record.Key.Poziom4,
                    record.Key.Poziom5,
                    DebitAmount = record.Sum(kwotaExpression.Compile()),
                    CreditAmount = 0m,
                    DebitAmountYTD = 0m,
                    CreditAmountYTD = 0m
                });

            var creditForPeriod = context.RecordsForTurnovers.AsNoTracking().AsExpandable().FilterAllChildAccounts(queryFilter.ParentAccountSort)
                 .Where(x => x.Strona.Equals((short)1) && x.DataOkr >= queryFilter.PeriodFrom)
                 .GroupBy(x => new { x.RokId, x.Syntetyka, x.Poziom1, x.Poziom2, x.Poziom3, x.Poziom4, x.Poziom5 });

            var debitYearToDate = context.RecordsForTurnovers.AsNoTracking().AsExpandable().FilterAllChildAccounts(queryFilter.ParentAccountSort)
             .Where(x => x.Strona.Equals((short)0))
             .GroupBy(x => new { x.RokId, x.Syntetyka, x.Poziom1, x.Poziom2, x.Poziom3, x.Poziom4, x.Poziom5 });

            var creditYearToDate = context.RecordsForTurnovers.AsNoTracking().AsExpandable().FilterAllChildAccounts(queryFilter.ParentAccountSort)
                .Where(x => x.Strona.Equals((short)1))
                .GroupBy(x => new { x.RokId, x.Syntetyka, x.Poziom1, x.Poziom2, x.Poziom3, x.Poziom4, x.Poziom5 });

            // Concat becomes UNION ALL, so the four branches must produce anonymous types with the
            // same property names, order and types. Changing one branch's shape breaks the query
            // translation, or the compile.
            var amountsUnion = debitForPeriod
                .Concat(creditForPeriod.Select(record => new
                {
                    record.Key.RokId,
                    record.Key.Syntetyka,
                    record.Key.Poziom1,
                    record.Key.Poziom2,
                    record.Key.Poziom3,
                    record.Key.Poziom4,
                    record.Key.Poziom5,
                    DebitAmount = 0m,
                    CreditAmount = record.Sum(kwotaExpression.Compile()),
                    DebitAmountYTD = 0m,
                    CreditAmountYTD = 0m
                }))
                .Concat(debitYearToDate.Select(record => new
                {
                    record.Key.RokId,
                    record.Key.Syntetyka,
                    record.Key.Poziom1,
                    record.Key.Poziom2,
                    record.Key.Poziom3,
                    record.Key.Poziom4,
                    record.Key.Poziom5,
                    DebitAmount = 0m,
                    CreditAmount = 0m,
                    DebitAmountYTD = record.Sum(kwotaExpression.Compile()),
                    CreditAmountYTD = 0m
                }))
                .Concat(creditYearToDate.Select(record => new
                {
                    record.Key.RokId,
                    record.Key.Syntetyka,
                    record.Key.Poziom1,
                    record.Key.Poziom2,
                    record.Key.Poziom3,
                    record.Key.Poziom4,
                    record.Key.Poziom5,
                    DebitAmount = 0m,
                    CreditAmount = 0m,
                    DebitAmountYTD = 0m,
                    CreditAmountYTD = record.Sum(kwotaExpression.Compile())
                }));

            // Each account key appears up to four times in the union, once per branch, and each
            // row carries its amount in one column and zeros in the rest. Regrouping on the same
            // key folds them into one row. Example: period debit 100 and year-to-date debit 250
            // become one row with DebitAmount 100 and DebitAmountYTD 250. An account with postings
            // on only one side still gets a row, because the other branches just add nothing.
            var sumsForAccounts =
                    amountsUnion.GroupBy(x => new { x.RokId, x.Syntetyka, x.Poziom1, x.Poziom2, x.Poziom3, x.Poziom4, x.Poziom5 }).Select(prv => new { prv.Key.RokId, prv.Key.Syntetyka, prv.Key.Poziom1, prv.Key.Poziom2, prv.Key.Poziom3, prv.Key.Poziom4, prv.Key.Poziom5, DebitAmount = prv.Sum(x => x.DebitAmount), CreditAmount = prv.Sum(x => x.CreditAmount), DebitAmountYTD = prv.Sum(x => x.DebitAmountYTD), CreditAmountYTD = prv.Sum(x => x.CreditAmountYTD) });

            // AsNoTracking fits here because the rows are only read for the join, never changed.
            var uniqueValidAccounts = context.UniqueValidRecordAccountNumbers.AsNoTracking();

            // The inner join drops any summed key that has no match in
            // UniqueValidRecordAccountNumbers. Only valid account numbers reach the result.
            var query = sumsForAccounts.Join(
                uniqueValidAccounts,
                summed => new { summed.RokId, summed.Syntetyka, summed.Poziom1, summed.Poziom2, summed.Poziom3, summed.Poziom4, summed.Poziom5 },
                acc => new { acc.RokId, acc.Syntetyka, acc.Poziom1, acc.Poziom2, acc.Poziom3, acc.Poziom4, acc.Poziom5 },
                (summed, acc) => new
                {
                    RokId = summed.RokId,
                    Syntetyka = summed.Syntetyka,
                    Poziom1 = summed.Poziom1,
                    Poziom2 = summed.Poziom2,
                    Poziom3 = summed.Poziom3,
                    Poziom4 = summed.Poziom4,
                    Poziom5 = summed.Poziom5,
                    DebitAmount = (decimal?)summed.DebitAmount ?? 0m,
                    CreditAmount = (decimal?)summed.CreditAmount ?? 0m,
                    DebitAmountYTD = (decimal?)summed.DebitAmountYTD ?? 0m,
                    CreditAmountYTD = (decimal?)summed.CreditAmountYTD ?? 0m,
                    Remark = acc.Listek == true ? 0 : 1
                }
            );


            return query.Select(prv => new AccountingTurnoversCalculationUnion()
            {
                RokId = prv.RokId,
                Syntetyka = prv.Syntetyka,
                Poziom1 = prv.Poziom1,
                Poziom2 = prv.Poziom2,
                Poziom3 = prv.Poziom3,
                Poziom4 = prv.Poziom4,
                Poziom5 = prv.Poziom5,
                DebitAmount = prv.DebitAmount,
                CreditAmount = prv.CreditAmount,
                DebitAmountYTD = prv.DebitAmountYTD,
                CreditAmountYTD = prv.CreditAmountYTD,
                BODebitAmountA = 0,
                BOCreditAmountA = 0,
                ORDebitAmountA = 0,
                ORCreditAmountA = 0,
                ORDebitAmountA_WithPeriod = 0,
                ORCreditAmountA_WithPeriod = 0,
                BODebitAmountR = 0,
                BOCreditAmountR = 0,
                ORDebitAmountR = 0,
                ORCreditAmountR = 0,
                BODebitAmountT = 0,
                BOCreditAmountT = 0,
                ORDebitAmountT = 0,
                ORCreditAmountT = 0,
                Remark = prv.Remark
            });
        }
    }
}
