using System.Collections.Generic;
using PrilaDex.FK.Api.Interfaces.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Account markers: copying them between years and reading them for the accounting model export.
    /// </summary>
    public interface IAccountsMarkersRepository
    {
        void CopyAccountsMarkersBetweenYears(int sourceYearId, int destYearId);

        void CopyOverriddenAccountsMarkersBetweenYears(int sourceYearId, int destYearId);

        List<AccountingModelAccountMarkersDTO> GetAccountsMarkersForAccountingModelExport(int sourceYearId);
    }
}
