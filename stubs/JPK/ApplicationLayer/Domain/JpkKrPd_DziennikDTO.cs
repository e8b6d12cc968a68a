// Stand-in for the maker's JPK module (PrilaDex.JPK.ApplicationLayer.Domain): a journal entry of the JPK_KR_PD export.
using System;

namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>
    /// A journal entry of the JPK_KR_PD export.
    /// </summary>
    public class JpkKrPd_DziennikDTO
    {
        public Int32 Id { get; set; }
        public byte Zrodlo { get; set; }
        public string Nazwa { get; set; }
        public string Tresc { get; set; }
        public Int32 Numer { get; set; }
        public string Skrot { get; set; }
        public string NumerKsef { get; set; }
        public DateTime? DataOkr { get; set; }
        public DateTime? DataOper { get; set; }
        public DateTime? DataDok { get; set; }
        public DateTime DataWpr { get; set; }
        public int NumerDK { get; set; }
        public Int16 OkresDK { get; set; }
        public string Kontrahent { get; set; }
        public string Sygnatura { get; set; }
        public string DNazwa { get; set; }
        public Int16 Strona { get; set; }
        public Int16 Pozycja { get; set; }
        public Int16 Rozbicie { get; set; }
        public Double Kwota { get; set; }
        public Double Wkwota { get; set; }
        public string Waluta { get; set; }
        public byte TypOpisu { get; set; }
        public string Opis { get; set; }
        public DateTime? DataKPKW { get; set; }
        public Int32? Synt { get; set; }
        public Int32 Poz1 { get; set; }
        public Int32 Poz2 { get; set; }
        public Int32 Poz3 { get; set; }
        public Int32 Poz4 { get; set; }
        public Int32 Poz5 { get; set; }
    }
}
