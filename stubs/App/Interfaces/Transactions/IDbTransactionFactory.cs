// Stand-in for the maker's shared framework (PrilaDex.App.Interfaces.Transactions): the
// transaction contracts that the DAL implements.
using System.Collections.Generic;

namespace PrilaDex.App.Interfaces.Transactions
{
    public interface IDbTransactionFactory
    {
        ITransactionScope BeginTransaction();

        ITransactionScope BeginTransaction(bool isSynchronizationThread);

        ITransactionScope BeginTransaction(IList<ILockBase> lockList);
    }
}
