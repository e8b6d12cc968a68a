namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Sums of the EDP entries shown: amount, automatically calculated amount and document amount.
    /// </summary>
    public class SummaryDTO
    {
        public decimal NetValue { get; set; }
        public decimal AutomaticValue { get; set; }
        public decimal DocumentValue { get; set; }
    }
}
