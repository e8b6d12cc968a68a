/*
 * Reads and saves the current user's view settings for the last-analytical-level turnovers card
 * index through the common user settings service. The settings are stored as XML under the user's
 * id and one fixed key. The user id is taken from the login service on each call, so reads and
 * writes always follow whoever is logged in at that moment.
 */
using PrilaDex.Common.Interfaces.UserSettings;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class AccountingTurnoversLastAnalyticalLevelCardIndexSettingsRepository : IAccountingTurnoversLastAnalyticalLevelCardIndexSettingsRepository
    {
        private readonly ICommonUserSettingsService _commonUserSettingsService;
        private readonly ILoginService _loginService;
        /// <summary>
        /// Every user's settings for this view are stored under this one key, and the user id tells
        /// them apart.
        /// </summary>
        private const string ViewSettingsKey = "AccountingTurnoversLastAnalyticalLevelParametersViewSettings";

        public AccountingTurnoversLastAnalyticalLevelCardIndexSettingsRepository(ILoginService loginService,
            ICommonUserSettingsService commonUserSettingsService)
        {
            _loginService = loginService;
            _commonUserSettingsService = commonUserSettingsService;
        }

        public AccountingTurnoversLastAnalyticalLevelParametersViewSettings ReadAccountingTurnoversLastAnalyticalLevelParametersViewSettings()
        {
            // Deserialises the stored XML into the settings type for the logged-in user.
            return _commonUserSettingsService.ReadSettingsXML<AccountingTurnoversLastAnalyticalLevelParametersViewSettings>(
                _loginService.CurrentUser.Id, ViewSettingsKey);
        }

        public void UpdateAccountingTurnoversLastAnalyticalLevelParametersViewSettings(
            AccountingTurnoversLastAnalyticalLevelParametersViewSettings settings)
        {
            // The generic type is inferred from settings, so the stored shape follows the runtime
            // argument's declared type.
            _commonUserSettingsService.SaveSettingsAsXML(
                _loginService.CurrentUser.Id, settings, ViewSettingsKey);
        }

    }
}
