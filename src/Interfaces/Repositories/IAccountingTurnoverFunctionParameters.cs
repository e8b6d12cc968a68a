using PrilaDex.FK.Api.Interfaces.Metadata.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The parameters of the turnovers card index function, built from the window's parameters.
    /// </summary>
    public interface IAccountingTurnoverFunctionParameters
    {
        void Initialize(AccountingTurnoverParameters accountingTurnoverParameters);

        object[] GetSqlFunctionParameters();
    }
}
