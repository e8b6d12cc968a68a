using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// RPD data: the balances of the PD markers of a year.
    /// </summary>
    public interface IRPDDataRepository
    {
        IEnumerable<MarkerBalanceDTO> GetBalancesForPDMarkers(int yearId, bool withBuffer);
    }
}
