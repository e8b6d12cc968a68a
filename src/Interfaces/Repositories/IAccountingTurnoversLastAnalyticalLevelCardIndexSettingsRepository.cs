using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The logged-on user's view settings of the turnovers on the last analytical level
    /// parameters.
    /// </summary>
    public interface IAccountingTurnoversLastAnalyticalLevelCardIndexSettingsRepository
    {
        AccountingTurnoversLastAnalyticalLevelParametersViewSettings ReadAccountingTurnoversLastAnalyticalLevelParametersViewSettings();

        void UpdateAccountingTurnoversLastAnalyticalLevelParametersViewSettings(AccountingTurnoversLastAnalyticalLevelParametersViewSettings settings);
    }
}
