namespace PrilaDex.FK.Api.DAL.Helpers
{
    /// <summary>
    /// An account of the chart of accounts as the turnovers tree shows it: its key, name, type and
    /// whether it has children with turnovers.
    /// </summary>
    public class ExtendedAccountInfo : AccountInfo
    {
        public string NazwaKonta { get; set; }
        public byte TypKonta { get; set; }
        public byte PodtypKonta { get; set; }
        public bool CzyKontoPozabilansowe { get; set; }
        public int? TypNastepnegoPoziomu { get; set; }
        public bool Listek { get; set; }
        public bool CzyMaAktywneDzieci { get; set; }
    }
}
