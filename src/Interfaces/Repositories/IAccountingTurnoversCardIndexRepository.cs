using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The turnovers card index: its view settings, the parameters for the current user and the
    /// ids and settlement ids of a filter.
    /// </summary>
    public interface IAccountingTurnoversCardIndexRepository
    {
        IQueryable<AccountingTurnoversCardIndexDTO> ReadAll<T>();

        void UpdateAccountingTurnoverParametersViewSettings(AccountingTurnoverParametersViewSettings settings);

        object updateCurrentUser(object settings);

        AccountingTurnoverParametersViewSettings ReadAccountingTurnoverParametersViewSettings();

        HashSet<long> ReadIdsFor(string subquery, short currentYearId, bool? buffer);

        HashSet<long> ReadSettlementIdsFor(string subquery, short currentYearId, bool? buffer);
    }
}
