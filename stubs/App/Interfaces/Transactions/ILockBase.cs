// Stand-in for the maker's shared framework (PrilaDex.App.Interfaces.Transactions): the
// transaction contracts that the DAL implements.
namespace PrilaDex.App.Interfaces.Transactions
{
    public interface ILockBase
    {
        void LockBase();
    }
}
