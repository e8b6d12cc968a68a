using System.Data.Common;
using PrilaDex.App.Interfaces;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The parameters of the turnovers per month card index function.
    /// </summary>
    public interface IAccountingTurnoversPerMonthCardIndexRepository
    {
        DbParameter[] GetSqlFunctionDbParameters(IUniqueElement uid);
    }
}
