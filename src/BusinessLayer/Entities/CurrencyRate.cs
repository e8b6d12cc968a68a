using System;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Exchange rate of a currency on a date (FK.CurrencyRates).
    /// </summary>
    public class CurrencyRate
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public string Currency { get; set; }
        public string TableName { get; set; }
        public decimal BuyingRate { get; set; }
        public decimal SellingRate { get; set; }
        public decimal AverageRate { get; set; }
        public string Remarks { get; set; }
        public bool IsUsed { get; set; }

        /// <summary>Rate of the NBP table A (its table number reads like "001/A/NBP/2024").</summary>
        public bool IsNBPACurrencyRate => TableName != null && TableName.Contains("/A/");

        /// <summary>Rate of the NBP table B.</summary>
        public bool IsNBPBCurrencyRate => TableName != null && TableName.Contains("/B/");

        /// <summary>Rate of the NBP table C.</summary>
        public bool IsNBPCCurrencyRate => TableName != null && TableName.Contains("/C/");
    }
}
