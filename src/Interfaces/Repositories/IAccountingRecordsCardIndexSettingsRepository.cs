using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The logged-on user's view settings of the accounting records card index parameters.
    /// </summary>
    public interface IAccountingRecordsCardIndexSettingsRepository
    {
        void UpdateAccountingRecordParametersViewSettings(AccountingRecordParametersViewSettings settings);

        AccountingRecordParametersViewSettings ReadAccountingRecordParametersViewSettings();
    }
}
