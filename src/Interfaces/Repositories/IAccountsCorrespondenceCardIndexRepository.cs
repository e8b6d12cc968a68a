using System.Data.Common;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The parameters of the accounts correspondence card index function.
    /// </summary>
    public interface IAccountsCorrespondenceCardIndexRepository
    {
        object[] GetSqlFunctionParameters(AccountsCorrespondenceParameters parameters);

        DbParameter[] GetSqlFunctionDbParameters(AccountsCorrespondenceParameters parameters);
    }
}
