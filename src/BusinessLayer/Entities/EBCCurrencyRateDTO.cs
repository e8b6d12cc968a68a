namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Quarterly ECB exchange rate as [FK].[GetEBCQuarterlyCurrencyRates] returns it (its columns
    /// map by name onto properties).
    /// </summary>
    public class EBCCurrencyRateDTO
    {
    }
}
