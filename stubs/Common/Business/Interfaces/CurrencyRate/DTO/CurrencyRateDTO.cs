// Stand-in for the maker's shared framework (PrilaDex.Common.Business.Interfaces.CurrencyRate): an
// exchange rate as the shared business layer passes it on.
using System;

namespace PrilaDex.Common.Business.Interfaces.CurrencyRate.DTO
{
    public class CurrencyRateDTO
    {
        public CurrencyRateDTO(int id, DateTime date, string currency, string remarks, string tableName, decimal buyingRate, decimal sellingRate, decimal averageRate)
        {
            Id = id;
            Date = date;
            Currency = currency;
            Remarks = remarks;
            TableName = tableName;
            BuyingRate = buyingRate;
            SellingRate = sellingRate;
            AverageRate = averageRate;
        }

        public int Id { get; }
        public DateTime Date { get; }
        public string Currency { get; }
        public string Remarks { get; }
        public string TableName { get; }
        public decimal BuyingRate { get; }
        public decimal SellingRate { get; }
        public decimal AverageRate { get; }
    }
}
