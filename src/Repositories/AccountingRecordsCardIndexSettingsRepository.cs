/*
 * Saves and loads the current user's accounting-record parameter view settings as XML through the
 * common user settings service. Both methods read the user id from the login service at call time,
 * so they need a logged-on user.
 */
using PrilaDex.Common.Interfaces.UserSettings;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class AccountingRecordsCardIndexSettingsRepository : IAccountingRecordsCardIndexSettingsRepository
    {
        private readonly ICommonUserSettingsService commonUserSettingsService;
        private readonly ILoginService2 loginService2;
        /// <summary>
        /// Save and read must use this same key, together with the same empty last argument, for
        /// stored settings to be found again.
        /// </summary>
        private const string viewSettingsKey = @"AccountingRecordParametersViewSettings";

        public AccountingRecordsCardIndexSettingsRepository(ICommonUserSettingsService commonUserSettingsService, ILoginService2 loginService2)
        {
            this.commonUserSettingsService = commonUserSettingsService;
            this.loginService2 = loginService2;
        }

        public void UpdateAccountingRecordParametersViewSettings(AccountingRecordParametersViewSettings settings)
        {
            commonUserSettingsService.SaveSettingsAsXML(loginService2.CurrentUser.Id, settings, viewSettingsKey, "");
        }

        public AccountingRecordParametersViewSettings ReadAccountingRecordParametersViewSettings()
        {
            return commonUserSettingsService.ReadSettingsXML<AccountingRecordParametersViewSettings>(loginService2.CurrentUser.Id, viewSettingsKey, "");
        }
    }
}
