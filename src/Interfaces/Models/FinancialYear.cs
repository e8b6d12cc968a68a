namespace PrilaDex.FK.Api.Interfaces.Models
{
    /// <summary>
    /// A financial year (FK.FROK).
    /// </summary>
    public class FinancialYear
    {
        public int Id { get; set; }
    }
}
