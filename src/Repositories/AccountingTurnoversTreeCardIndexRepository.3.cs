using System.Data.Entity;
using System.Linq;
using PrilaDex.Database.Interfaces;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.DAL.Helpers;
using PrilaDex.FK.Api.BusinessLayer.Names;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Forte.Common.DAL.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public partial class AccountingTurnoversTreeCardIndexRepository : IAccountingTurnoversTreeCardIndexRepository
    {
        /// <summary>
        /// Builds one ledger row set per account and hierarchy level (RokId, Syntetyka, Poziom1 to
        /// Poziom5) for the tree view, with no change tracking because the query is read-only.
        /// Every other balance column is fixed at zero here and filled later in the value mapping
        /// for the TreeCardIndex sums.
        /// </summary>
        private static IQueryable<AccountingTurnoversCalculationUnion> GetBoorAccountsQueryable(FkApiDbContext context,
            AccountingTurnoverQueryFilter queryFilter)
        {
            IQueryable<AccountingTurnoversCalculationUnion> boorPartUnionAllQueryable =
                context.AccountingTurnoversBoorAccounts.AsNoTracking()
                    .FilterAllChildAccounts(queryFilter.ParentAccountSort)
                    .GroupBy(accBoor => new
                    {
                        accBoor.RokId,
                        accBoor.Syntetyka,
                        accBoor.Poziom1,
                        accBoor.Poziom2,
                        accBoor.Poziom3,
                        accBoor.Poziom4,
                        accBoor.Poziom5
                    })
                    .Select(accBoor => new
                    {
                        accBoor.Key.RokId,
                        accBoor.Key.Syntetyka,
                        accBoor.Key.Poziom1,
                        accBoor.Key.Poziom2,
                        accBoor.Key.Poziom3,
                        accBoor.Key.Poziom4,
                        accBoor.Key.Poziom5,
                        BODebitAmountA = accBoor.Sum(x => x.BODebitAmount),
                        BOCreditAmountA = accBoor.Sum(x => x.BOCreditAmount),
                        ORDebitAmountA = accBoor.Sum(x => x.ORDebitAmount),
                        ORCreditAmountA = accBoor.Sum(x => x.ORCreditAmount),
                        ORDebitAmountA_WithPeriod = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        ORCreditAmountA_WithPeriod = 0.0M //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                    })
                    .Concat(context.AccountingTurnoversBoorAccounts.AsNoTracking()
                        .FilterAllChildAccounts(queryFilter.ParentAccountSort)
                        .Where(x => x.OperationDate >= queryFilter.PeriodFrom)
                        .GroupBy(accBoor => new
                        {
                            accBoor.RokId,
                            accBoor.Syntetyka,
                            accBoor.Poziom1,
                            accBoor.Poziom2,
                            accBoor.Poziom3,
                            accBoor.Poziom4,
                            accBoor.Poziom5
                        })
                        .Select(accBoor => new
                        {
                            accBoor.Key.RokId,
                            accBoor.Key.Syntetyka,
                            accBoor.Key.Poziom1,
                            accBoor.Key.Poziom2,
                            accBoor.Key.Poziom3,
                            accBoor.Key.Poziom4,
                            accBoor.Key.Poziom5,
                            BODebitAmountA = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                            BOCreditAmountA = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                            ORDebitAmountA = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                            ORCreditAmountA = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                            ORDebitAmountA_WithPeriod = accBoor.Sum(x => x.ORDebitAmount),
                            ORCreditAmountA_WithPeriod = accBoor.Sum(x => x.ORCreditAmount)
                        }))
                    .Select(accBoor => new AccountingTurnoversCalculationUnion
                    {
                        RokId = accBoor.RokId,
                        Syntetyka = accBoor.Syntetyka,
                        Poziom1 = accBoor.Poziom1,
                        Poziom2 = accBoor.Poziom2,
                        Poziom3 = accBoor.Poziom3,
                        Poziom4 = accBoor.Poziom4,
                        Poziom5 = accBoor.Poziom5,
                        DebitAmount = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        CreditAmount = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        DebitAmountYTD = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        CreditAmountYTD = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        BODebitAmountA = (decimal?)accBoor.BODebitAmountA ?? 0.0M,
                        BOCreditAmountA = (decimal?)accBoor.BOCreditAmountA ?? 0.0M,
                        ORDebitAmountA = (decimal?)accBoor.ORDebitAmountA ?? 0.0M,
                        ORCreditAmountA = (decimal?)accBoor.ORCreditAmountA ?? 0.0M,
                        ORDebitAmountA_WithPeriod = (decimal?)accBoor.ORDebitAmountA_WithPeriod ?? 0.0M,
                        ORCreditAmountA_WithPeriod = (decimal?)accBoor.ORCreditAmountA_WithPeriod ?? 0.0M,                        
                        BODebitAmountR = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        BOCreditAmountR = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        ORDebitAmountR = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        ORCreditAmountR = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        BODebitAmountT = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        BOCreditAmountT = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        ORDebitAmountT = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        ORCreditAmountT = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        Remark = 0
                    });

            return boorPartUnionAllQueryable;
        }
    }
}
