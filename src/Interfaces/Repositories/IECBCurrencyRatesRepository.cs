/*
 * Reads and writes ECB rates by quarter and year. The update takes a map from currency string to
 * double rate, and the read is narrowed to the given currency strings.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Quarterly ECB exchange rates.
    /// </summary>
    public interface IECBCurrencyRatesRepository
    {
        IEnumerable<EBCCurrencyRateDTO> ReadExchangeRates(int quarter, int year, IEnumerable<string> currencies);

        void UpdateExchangeRates(int quarter, int year, Dictionary<string, double> exchangeRates);
    }
}
