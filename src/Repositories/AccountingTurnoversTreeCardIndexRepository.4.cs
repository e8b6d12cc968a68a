using LinqKit;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.DAL.Helpers;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Z.EntityFramework.Extensions;
namespace PrilaDex.FK.Api.DAL.Repositories
{
    public partial class AccountingTurnoversTreeCardIndexRepository : Api.Interfaces.Repositories.IAccountingTurnoversTreeCardIndexRepository
    {

        /// <summary>
        /// Builds the R-column part of the turnover union for every sub-account of
        /// ParentAccountSort: opening balances (BO) per fiscal year plus OR turnovers dated within
        /// PeriodFrom..PeriodTo inclusive. All other amount columns are zero so the rows can be
        /// added to the other parts of the union.
        /// </summary>
        private static IQueryable<AccountingTurnoversCalculationUnion> GetBoorRecordsQueryable(FkApiDbContext context, AccountingTurnoverQueryFilter queryFilter,
            Expression<Func<AccountingTurnoversBOOR_Records, decimal>> debitExpression,
            Expression<Func<AccountingTurnoversBOOR_Records, decimal>> creditExpression)
        {
            // Opening-balance rows ignore the period filter, so a year's whole BO total is taken
            // whatever the date range.
            var initBoorsQuery = context.AccountingTurnoversBoorRecords.AsNoTracking().FilterAllChildAccounts(queryFilter.ParentAccountSort)
              .Where(x => x.Kind == BOORTypeEnum.BO)
              .GroupBy(recordsBoor => new
              {
                  recordsBoor.RokId,
                  recordsBoor.Syntetyka,
                  recordsBoor.Poziom1,
                  recordsBoor.Poziom2,
                  recordsBoor.Poziom3,
                  recordsBoor.Poziom4,
                  recordsBoor.Poziom5
              })
              .Select(recordsBoor => new
              {
                  recordsBoor.Key.RokId,
                  recordsBoor.Key.Syntetyka,
                  recordsBoor.Key.Poziom1,
                  recordsBoor.Key.Poziom2,
                  recordsBoor.Key.Poziom3,
                  recordsBoor.Key.Poziom4,
                  recordsBoor.Key.Poziom5,
                  BODebitAmountR = recordsBoor.Sum(debitExpression.Compile()),
                  BOCreditAmountR = recordsBoor.Sum(creditExpression.Compile()),
                  ORDebitAmountR = 0m,
                  ORCreditAmountR = 0m
              });

            // Both period bounds are inclusive; with a time part in PeriodTo, entries later on
            // that day are left out.
            var orBoorQuery = context.AccountingTurnoversBoorRecords.AsNoTracking().FilterAllChildAccounts(queryFilter.ParentAccountSort)
                .Where(x => x.OperationDate >= queryFilter.PeriodFrom
                                && x.OperationDate <= queryFilter.PeriodTo
                                && x.Kind == BOORTypeEnum.OR)
              .GroupBy(recordsBoor => new
              {
                  recordsBoor.RokId,
                  recordsBoor.Syntetyka,
                  recordsBoor.Poziom1,
                  recordsBoor.Poziom2,
                  recordsBoor.Poziom3,
                  recordsBoor.Poziom4,
                  recordsBoor.Poziom5
              })
              .Select(recordsBoor => new
              {
                  recordsBoor.Key.RokId,
                  recordsBoor.Key.Syntetyka,
                  recordsBoor.Key.Poziom1,
                  recordsBoor.Key.Poziom2,
                  recordsBoor.Key.Poziom3,
                  recordsBoor.Key.Poziom4,
                  recordsBoor.Key.Poziom5,
                  BODebitAmountR = 0m,
                  BOCreditAmountR = 0m,
                  ORDebitAmountR = recordsBoor.Sum(debitExpression.Compile()),
                  ORCreditAmountR = recordsBoor.Sum(creditExpression.Compile()),
              });


            // Both halves project the same anonymous shape in the same member order, which Concat
            // needs to translate into a SQL UNION ALL; a grouping key present in both halves
            // yields two rows, one with only BO amounts and one with only OR amounts, left for the
            // caller to sum.
            var query = initBoorsQuery.Concat(orBoorQuery).Select(recordsBoor => new AccountingTurnoversCalculationUnion
            {
                RokId = recordsBoor.RokId,
                Syntetyka = recordsBoor.Syntetyka,
                Poziom1 = recordsBoor.Poziom1,
                Poziom2 = recordsBoor.Poziom2,
                Poziom3 = recordsBoor.Poziom3,
                Poziom4 = recordsBoor.Poziom4,
                Poziom5 = recordsBoor.Poziom5,
                DebitAmount = 0,
                CreditAmount = 0,
                DebitAmountYTD = 0,
                CreditAmountYTD = 0,
                BODebitAmountA = 0,
                BOCreditAmountA = 0,
                ORDebitAmountA = 0,
                ORCreditAmountA = 0,
                ORDebitAmountA_WithPeriod = 0,
                ORCreditAmountA_WithPeriod = 0,
                BODebitAmountR = (decimal?)recordsBoor.BODebitAmountR ?? 0,
                BOCreditAmountR = (decimal?)recordsBoor.BOCreditAmountR ?? 0,
                ORDebitAmountR = (decimal?)recordsBoor.ORDebitAmountR ?? 0,
                ORCreditAmountR = (decimal?)recordsBoor.ORCreditAmountR ?? 0,
                BODebitAmountT = 0,
                BOCreditAmountT = 0,
                ORDebitAmountT = 0,
                ORCreditAmountT = 0,
                Remark = 0,
            });

            return query;
        }
    }
}
