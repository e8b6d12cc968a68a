namespace PrilaDex.FK.Api.DAL.Helpers
{
    /// <summary>
    /// The key of an account: year, synthetic account and the five analytic levels.
    /// </summary>
    public class AccountInfo
    {
        public short RokId { get; set; }
        public int Syntetyka { get; set; }
        public int Poziom1 { get; set; }
        public int Poziom2 { get; set; }
        public int Poziom3 { get; set; }
        public int Poziom4 { get; set; }
        public int Poziom5 { get; set; }
    }
}
