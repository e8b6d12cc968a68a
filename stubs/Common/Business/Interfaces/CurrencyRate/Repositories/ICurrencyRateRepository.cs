// Stand-in for the maker's shared framework (PrilaDex.Common.Business.Interfaces.CurrencyRate):
// the exchange rates source that the shared business layer reads.
using System;
using System.Collections.Generic;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.DTO;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.Enums;

namespace PrilaDex.Common.Business.Interfaces.CurrencyRate.Repositories
{
    public interface ICurrencyRateRepository
    {
        IList<CurrencyRateDTO> ReadCurrencyRates(string currencyCode, DateTime beginDate, DateTime endDate, ECurrencyTable table);
    }
}
