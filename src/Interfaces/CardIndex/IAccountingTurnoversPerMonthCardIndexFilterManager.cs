using System;
using System.Collections.Generic;
using PrilaDex.App.Interfaces;

namespace PrilaDex.FK.Api.Interfaces.CardIndex
{
    /// <summary>
    /// Keeps the filter of each turnovers per month card index window and gives the parameters of
    /// its view function (name, value).
    /// </summary>
    public interface IAccountingTurnoversPerMonthCardIndexFilterManager
    {
        IEnumerable<Tuple<string, object>> GetQueryParametersFor(IUniqueElement owner);
    }
}
