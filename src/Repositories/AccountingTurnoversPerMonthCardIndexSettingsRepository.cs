/*
 * Reads and saves the per-month turnovers card index view settings for the logged-in user through
 * the common user settings service. Settings are stored as XML under the current user's id and a
 * fixed key. Each call takes the user id from the login service at that moment, so a read after a
 * save returns that user's last saved settings.
 */
using PrilaDex.Common.Interfaces.UserSettings;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class AccountingTurnoversPerMonthCardIndexSettingsRepository : IAccountingTurnoversPerMonthCardIndexSettingsRepository

    {
        private readonly ICommonUserSettingsService commonUserSettingsService;
        private readonly ILoginService loginService;
        /// <summary>
        /// Fixed key for this view's settings, with the user id used to tell users apart.
        /// </summary>
        private const string viewSettingsKey = "AccountingTurnoverPerMonthParametersViewSettings";

        public AccountingTurnoversPerMonthCardIndexSettingsRepository(ICommonUserSettingsService commonUserSettingsService, ILoginService loginService)
        {
            this.commonUserSettingsService = commonUserSettingsService;
            this.loginService = loginService;
        }

        public AccountingTurnoverPerMonthParametersViewSettings ReadAccountingTurnoverPerMonthParametersViewSettings()
        {
            // Deserialises the XML stored under this key for the current user.
            return commonUserSettingsService.ReadSettingsXML<AccountingTurnoverPerMonthParametersViewSettings>(loginService.CurrentUser.Id, viewSettingsKey);
        }

        public void UpdateAccountingTurnoverPerMonthParametersViewSettings(AccountingTurnoverPerMonthParametersViewSettings settings)
        {
            // Serialises settings to XML and stores them for the current user under the same key,
            // replacing that user's earlier settings for this view.
            commonUserSettingsService.SaveSettingsAsXML<AccountingTurnoverPerMonthParametersViewSettings>(loginService.CurrentUser.Id, settings, viewSettingsKey);
        }

    }
}
