namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Extended JPK KR markers of an account in a year.
    /// </summary>
    public class AccountMarkersExtDTO
    {
        public short YearId { get; set; }
        public int AccountId { get; set; }
        public string JpkMarkerKR1 { get; set; }
        public string JpkMarkerKR2 { get; set; }
        public string Account { get; set; }
    }
}
