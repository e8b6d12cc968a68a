using PrilaDex.App.Interfaces;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The parameters of the turnovers on the last analytical level function, built from the
    /// window's parameters.
    /// </summary>
    public interface IAccountingTurnoversLastAnalyticalLevelFunctionParameters
    {
        void Initialize(AccountingTurnoversLastAnalyticalLevelParameters accountingTurnoversLastAnalyticalLevelParameters, IUniqueElement uid);

        object[] GetSqlFunctionParameters();
    }
}
