namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Debit and credit balance of a PD marker.
    /// </summary>
    public class MarkerBalanceDTO
    {
        public string ZnacznikPd { get; set; }
        public decimal Wn { get; set; }
        public decimal Ma { get; set; }
    }
}
