namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Markers of an account in a year (JPK KR and PD markers, note).
    /// </summary>
    public class AccountMarkersDTO
    {
        public short YearId { get; set; }
        public int AccountId { get; set; }
        public string JpkMarkerKR1 { get; set; }
        public string JpkMarkerKR2 { get; set; }
        public string JpkMarkerPD { get; set; }
        public string Note { get; set; }
        public bool IsImportantNote { get; set; }
        public bool Inherited { get; set; }
        public string Account { get; set; }
    }
}
