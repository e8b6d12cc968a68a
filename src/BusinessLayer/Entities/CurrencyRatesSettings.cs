namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Settings of the NBP exchange rates import (section KursyNBP of FIRMA.FK).
    /// </summary>
    public class CurrencyRatesSettings
    {
        public bool AutoImport { get; set; }
        public int ImportInterval { get; set; }
        public string TableUrl { get; set; }
        public string[] ExcludedCurrencies { get; set; }
    }
}
