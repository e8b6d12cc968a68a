using System;
using System.Collections.Generic;
using PrilaDex.App.Interfaces;

namespace PrilaDex.FK.Api.Interfaces.CardIndex
{
    /// <summary>
    /// Keeps the filter of each turnovers on the last analytical level card index window and gives
    /// the parameters of its view function (name, value).
    /// </summary>
    public interface IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager
    {
        IEnumerable<Tuple<string, object>> GetQueryParametersFor(IUniqueElement owner);
    }
}
