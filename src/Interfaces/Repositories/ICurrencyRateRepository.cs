/*
 * Contract for stored exchange rates. It updates and deletes them in bulk, reads them by id, and
 * reads a range by currency code, date span and ECurrencyTable. GetSettings and UpdateSettings
 * cover the import settings.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.Enums;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Exchange rates and the settings of their import.
    /// </summary>
    public interface ICurrencyRateRepository
    {
        void Update(IEnumerable<CurrencyRate> currencyRates);

        void Delete(IEnumerable<CurrencyRate> currencyRates);

        /// <summary>
        /// Delete is overloaded: pass the entities themselves or just their int ids.
        /// </summary>
        void Delete(IEnumerable<int> currencyRatesIds);

        CurrencyRate ReadById(int id);

        IList<CurrencyRate> ReadByIds(IEnumerable<int> ids);

        CurrencyRatesSettings GetSettings();

        void UpdateSettings(CurrencyRatesSettings settings);

        IList<CurrencyRate> ReadCurrencyRates(string currencyCode, DateTime beginDate, DateTime endDate, ECurrencyTable currencyTable);
    }
}
