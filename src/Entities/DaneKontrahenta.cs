/*
 * Holds Nazwa, Nip and seven further strings as separate fields, so none is parsed or joined here.
 * It also has an int Id, a short Baza and a nullable Kontrahent int whose null differs from 0.
 */
namespace PrilaDex.FK.Api.DAL.Entities
{
    public class DaneKontrahenta
    {
        public int Id { get; set; }
        public string Nazwa { get; set; }
        public string Nip { get; set; }
        public string Kraj { get; set; }
        public string Miejscowosc { get; set; }
        public string Ulica { get; set; }
        public string Dom { get; set; }
        public string Lokal { get; set; }
        public string KodPocztowy { get; set; }
        public string Poczta { get; set; }
        public short Baza { get; set; }
        public int? Kontrahent { get; set; }
    }
}
