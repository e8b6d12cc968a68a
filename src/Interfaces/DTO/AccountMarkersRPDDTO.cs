namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// RPD amounts of a PD marker symbol in a year.
    /// </summary>
    public class AccountMarkersRPDDTO
    {
        public short YearId { get; set; }
        public string Symbol { get; set; }
        public string Note { get; set; }
        public bool IsImportantNote { get; set; }
        public decimal CorrectionAmount { get; set; }
        public decimal CalculatedAmount { get; set; }
        public decimal FinalAmount { get; set; }
    }
}
