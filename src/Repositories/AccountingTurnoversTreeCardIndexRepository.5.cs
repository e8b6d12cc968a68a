using System;
using System.Linq;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.DAL.Helpers;
using PrilaDex.FK.Api.Interfaces.Repositories;
using LinqKit;
using Prism.Logging;
using Helpers.Extensions.Cloner;
using Common.Classes;

#nullable disable

namespace PrilaDex.FK.Api.DAL.Repositories;
public partial class AccountingTurnoversTreeCardIndexRepository : IAccountingTurnoversTreeCardIndexRepository
{
    #region Helper methods

    /// <summary>
    /// Builds one deferred query of per-account turnover rows for every account under
    /// queryFilter.ParentAccountSort. Only the T columns carry amounts; every other amount column
    /// and Remark are set to zero. The debit and credit selectors decide which amount field of each
    /// entry is summed.
    /// </summary>
    private static IQueryable<AccountingTurnoversCalculationUnion> GetBoorTransactionsQueryable(FkApiDbContext context, AccountingTurnoverQueryFilter queryFilter, System.Linq.Expressions.Expression<Func<AccountingTurnoversBOOR_Transactions, Decimal>> debitExpression, System.Linq.Expressions.Expression<Func<AccountingTurnoversBOOR_Transactions, Decimal>> creditExpression)
    {
        //=================================
        // Wyliczanie sald początkowych BO

        //Obroty BO do okresu od...
        IQueryable<AccountingTurnoversBOOR_Transactions> query_BOBeforePeriodTran = context.AccountingTurnoversBoorTransactions.AsNoTracking().FilterAllChildAccounts(queryFilter.ParentAccountSort)
        .Where(x => x.Kind == BOORTypeEnum.BO);

        // BO entries are taken with no date condition. They are summed per year and per full
        // account key, from Syntetyka through Poziom5. The OR columns are fixed at zero so this
        // shape matches the OR projection below.
        var groupBOBeforePeriodTran = query_BOBeforePeriodTran.GroupBy(tranBoor =>
        new
        {
            tranBoor.RokId,
            tranBoor.Syntetyka,
            tranBoor.Poziom1,
            tranBoor.Poziom2,
            tranBoor.Poziom3,
            tranBoor.Poziom4,
            tranBoor.Poziom5,
        }
        )
        .Select(tranBoor => new
        {
            RokId = tranBoor.Key.RokId,
            Syntetyka = tranBoor.Key.Syntetyka,
            Poziom1 = tranBoor.Key.Poziom1,
            Poziom2 = tranBoor.Key.Poziom2,
            Poziom3 = tranBoor.Key.Poziom3,
            Poziom4 = tranBoor.Key.Poziom4,
            Poziom5 = tranBoor.Key.Poziom5,

            BODebitAmountT = tranBoor.Sum(debitExpression.Compile()),
            BOCreditAmountT = tranBoor.Sum(creditExpression.Compile()),
            ORDebitAmountT = 0m,
            ORCreditAmountT = 0m
        }
    );

        //Obroty OR za cały okres od...
        IQueryable<AccountingTurnoversBOOR_Transactions> queryBR_ALL_Tran = context.AccountingTurnoversBoorTransactions.AsNoTracking().FilterAllChildAccounts(queryFilter.ParentAccountSort)
        .Where(x => x.OperationDate >= queryFilter.PeriodFrom && x.OperationDate <= queryFilter.PeriodTo &&
        x.Kind == BOORTypeEnum.OR
        );

        // OR entries count only when OperationDate falls between PeriodFrom and PeriodTo, with
        // both bounds included. The BO columns are zero here, mirroring the BO projection above.
        var groupBRAllTran = queryBR_ALL_Tran.GroupBy(tranBoor =>
        new
        {
            tranBoor.RokId,
            tranBoor.Syntetyka,
            tranBoor.Poziom1,
            tranBoor.Poziom2,
            tranBoor.Poziom3,
            tranBoor.Poziom4,
            tranBoor.Poziom5,
        }
        )
        .Select(tranBoor => new
        {
            RokId = tranBoor.Key.RokId,
            Syntetyka = tranBoor.Key.Syntetyka,
            Poziom1 = tranBoor.Key.Poziom1,
            Poziom2 = tranBoor.Key.Poziom2,
            Poziom3 = tranBoor.Key.Poziom3,
            Poziom4 = tranBoor.Key.Poziom4,
            Poziom5 = tranBoor.Key.Poziom5,

            BODebitAmountT = 0m,
            BOCreditAmountT = 0m,
            ORDebitAmountT = tranBoor.Sum(debitExpression.Compile()),
            ORCreditAmountT = tranBoor.Sum(creditExpression.Compile())
        }
    );


        // Concat needs both sides to have the same anonymous type, with identical property names,
        // order and types. That is why each group lists all four T columns, even the zero ones.
        // Concat keeps every row and does not merge matching keys. An account with BO debit 100
        // and OR debit 40 therefore yields two rows: (BO 100, OR 0) and (BO 0, OR 40). Callers
        // must group again to get one row per account. The nullable cast with ?? 0m turns a SQL
        // SUM that comes back NULL into zero.
        return groupBOBeforePeriodTran.Select(tranBoor => new
        {
            RokId = tranBoor.RokId,
            Syntetyka = tranBoor.Syntetyka,
            Poziom1 = tranBoor.Poziom1,
            Poziom2 = tranBoor.Poziom2,
            Poziom3 = tranBoor.Poziom3,
            Poziom4 = tranBoor.Poziom4,
            Poziom5 = tranBoor.Poziom5,

            BODebitAmountT = tranBoor.BODebitAmountT,
            BOCreditAmountT = tranBoor.BOCreditAmountT,
            ORDebitAmountT = tranBoor.ORDebitAmountT,
            ORCreditAmountT = tranBoor.ORCreditAmountT
        }
        )
        .Concat(
        groupBRAllTran.Select(tranBoor => new
        {
            RokId = tranBoor.RokId,
            Syntetyka = tranBoor.Syntetyka,
            Poziom1 = tranBoor.Poziom1,
            Poziom2 = tranBoor.Poziom2,
            Poziom3 = tranBoor.Poziom3,
            Poziom4 = tranBoor.Poziom4,
            Poziom5 = tranBoor.Poziom5,

            BODebitAmountT = tranBoor.BODebitAmountT,
            BOCreditAmountT = tranBoor.BOCreditAmountT,
            ORDebitAmountT = tranBoor.ORDebitAmountT,
            ORCreditAmountT = tranBoor.ORCreditAmountT
        }
        )
        )
        .Select(tranBoor => new AccountingTurnoversCalculationUnion
        {
            RokId = tranBoor.RokId,
            Syntetyka = tranBoor.Syntetyka,
            Poziom1 = tranBoor.Poziom1,
            Poziom2 = tranBoor.Poziom2,
            Poziom3 = tranBoor.Poziom3,
            Poziom4 = tranBoor.Poziom4,
            Poziom5 = tranBoor.Poziom5,

            DebitAmount = 0m,
            CreditAmount = 0m,
            DebitAmountYTD = 0m,
            CreditAmountYTD = 0m,

            BODebitAmountA = 0m,
            BOCreditAmountA = 0m,
            ORDebitAmountA = 0m,
            ORCreditAmountA = 0m,

            ORDebitAmountA_WithPeriod = 0m,
            ORCreditAmountA_WithPeriod = 0m,

            BODebitAmountR = 0m,
            BOCreditAmountR = 0m,
            ORDebitAmountR = 0m,
            ORCreditAmountR = 0m,

            BODebitAmountT = (decimal?)tranBoor.BODebitAmountT ?? 0m,
            BOCreditAmountT = (decimal?)tranBoor.BOCreditAmountT ?? 0m,
            ORDebitAmountT = (decimal?)tranBoor.ORDebitAmountT ?? 0m,
            ORCreditAmountT = (decimal?)tranBoor.ORCreditAmountT ?? 0m,

            Remark = 0,
        }
    );

    }



    #endregion Helper methods

}
