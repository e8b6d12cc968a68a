/*
 * Reads and saves quarterly currency rates by calling two stored procedures in the FK schema
 * through the injected database service. Each list is passed as a single delimited string
 * parameter rather than as a table parameter.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class ECBCurrencyRatesRepository : IECBCurrencyRatesRepository
    {
        private readonly IDatabaseService databaseService;

        public ECBCurrencyRatesRepository(IDatabaseService databaseService)
        {
            this.databaseService = databaseService;
        }

        /// <summary>
        /// Reads quarterly exchange rates
        /// </summary>
        /// <param name="quarter">1-4</param>
        /// <param name="year">Year</param>
        /// <param name="currencies">Currency symbol</param>
        /// <returns>Currency rates</returns>
        public IEnumerable<EBCCurrencyRateDTO> ReadExchangeRates(
            int quarter,
            int year,
            IEnumerable<string> currencies)
        {
            // Currencies are joined with commas, so EUR and USD become "EUR,USD"; an empty
            // sequence sends an empty string, and a null one makes string.Join throw before the
            // query is issued.
            return databaseService.SqlQuery1<EBCCurrencyRateDTO>(
                "[FK].[GetEBCQuarterlyCurrencyRates] @quarter, @year, @currencies",
                new SqlParameter("@quarter", quarter),
                new SqlParameter("@year", year),
                new SqlParameter("@currencies", string.Join(",", currencies))
                );
        }

        /// <summary>
        /// Updates quarterly currency rates
        /// </summary>
        /// <param name="quarter">1-4</param>
        /// <param name="year">Year</param>
        /// <param name="exchangeRates">Exchange rates grouped by currency</param>
        public void UpdateExchangeRates(
            int quarter,
            int year,
            Dictionary<string, double> exchangeRates)
        {
            // Each pair becomes code:value and pairs are joined with semicolons, so {EUR: 4.3,
            // USD: 3.9} gives "EUR:4.3;USD:3.9"; the doubles are formatted with the current
            // culture, so the decimal separator follows it.
            databaseService.ExecuteSqlCommand(
                "exec [FK].[SaveEBCQuarterlyCurrencyRates] @quarter, @year, @exchangeRates",
                new SqlParameter("@quarter", quarter),
                new SqlParameter("@year", year),
                new SqlParameter("@exchangeRates", string.Join(";", exchangeRates.Select(exRate => $"{exRate.Key}:{exRate.Value}"))));
        }
    }
}
