using PrilaDex.FK.Api.Interfaces.Metadata.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The parameters of the turnovers per month function, built from the window's parameters.
    /// </summary>
    public interface IAccountingTurnoversPerMonthFunctionParameters
    {
        void Initialize(AccountingTurnoverPerMonthParameters accountingTurnoverPerMonthParameters);

        object[] GetSqlFunctionParameters();
    }
}
