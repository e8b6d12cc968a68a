using System;
using System.Collections.Generic;
using PrilaDex.App.Interfaces;

namespace PrilaDex.FK.Api.Interfaces.CardIndex
{
    /// <summary>
    /// Keeps the filter of each accounting records card index window and gives the parameters of
    /// its view function (name, value).
    /// </summary>
    public interface IAccountingRecordsCardIndexFilterManager
    {
        IEnumerable<Tuple<string, object>> GetQueryParametersFor(IUniqueElement owner);
    }
}
