/*
 * Holds a symbol, a rokId, three decimal amounts and a note with its flag. Nothing here derives
 * kwotaFinalna from the other two amounts, and id may be null.
 */
namespace PrilaDex.FK.Api.DAL.Entities
{
    public class DaneRPD
    {
        public int? id { get; set; }
        public short rokId { get; set; }
        public string symbol { get; set; }
        public decimal kwotaObliczona { get; set; }
        public decimal kwotaKorekty { get; set; }
        public decimal kwotaFinalna { get; set; }
        public string notatka { get; set; }
        public bool waznaNotatka { get; set; }
    }
}
