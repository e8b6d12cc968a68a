using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The logged-on user's view settings of the turnovers per month parameters.
    /// </summary>
    public interface IAccountingTurnoversPerMonthCardIndexSettingsRepository
    {
        AccountingTurnoverPerMonthParametersViewSettings ReadAccountingTurnoverPerMonthParametersViewSettings();

        void UpdateAccountingTurnoverPerMonthParametersViewSettings(AccountingTurnoverPerMonthParametersViewSettings settings);
    }
}
