/*
 * Base class that supplies RokId and the six int fields Syntetyka and Poziom1 to Poziom5 to each
 * type that derives from it.
 */
namespace PrilaDex.FK.Api.DAL.Entities
{
    public class DbAccount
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
