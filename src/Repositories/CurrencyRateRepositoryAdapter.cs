/*
 * Wraps the FK ICurrencyRateRepository so that it satisfies the common ICurrencyRateRepository
 * interface. ReadCurrencyRates passes every argument straight through and copies each returned
 * entity into a CurrencyRateDTO.
 */
using PrilaDex.Common.Business.Interfaces.CurrencyRate.DTO;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.Enums;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.Repositories;

using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class CurrencyRateRepositoryAdapter : ICurrencyRateRepository
    {
        private readonly FK.Api.Interfaces.Repositories.ICurrencyRateRepository _currencyRateRepository;

        public CurrencyRateRepositoryAdapter(FK.Api.Interfaces.Repositories.ICurrencyRateRepository currencyRateRepository)
        {
            // A null inner repository fails at construction rather than on the first read.
            _currencyRateRepository = currencyRateRepository ?? throw new ArgumentNullException(nameof(currencyRateRepository));
        }

        public IList<CurrencyRateDTO> ReadCurrencyRates(string currencyCode, DateTime beginDate, DateTime endDate, ECurrencyTable table)
        {
            // Arguments are passed to the DTO constructor by position in this order, so any change
            // to that constructor's parameter order has to be matched here.
            return _currencyRateRepository.ReadCurrencyRates(currencyCode, beginDate, endDate, table).Select(q => new CurrencyRateDTO(
                q.Id,
                q.Date,
                q.Currency,
                q.Remarks,
                q.TableName,
                q.BuyingRate,
                q.SellingRate,
                q.AverageRate)).ToList();
        }
    }
}
