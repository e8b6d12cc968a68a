// Stand-in for the maker's shared framework (PrilaDex.App.Interfaces.Transactions): the
// transaction contracts that the DAL implements.
using System;

namespace PrilaDex.App.Interfaces.Transactions
{
    public interface ITransactionScope : IDisposable
    {
        void Commit();
    }
}
