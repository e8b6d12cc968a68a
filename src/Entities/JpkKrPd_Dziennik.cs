/*
 * Flat row that places values also found on Dokumenty, such as Id, Zrodlo, dates and numbering,
 * beside per-entry values. Those are Strona, Pozycja, Rozbicie, the amounts and Opis, plus the
 * account parts Synt and Poz1 to Poz5.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class JpkKrPd_Dziennik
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
        /// <summary>
        /// A string here, unlike the int? Kontrahent on Dokumenty, so the two are not
        /// interchangeable.
        /// </summary>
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

        /// <summary>
        /// Only Synt is nullable; a row with null Synt still reads 0 in each Poz field.
        /// </summary>
        public Int32? Synt { get; set; }
        public Int32 Poz1 { get; set; }
        public Int32 Poz2 { get; set; }
        public Int32 Poz3 { get; set; }
        public Int32 Poz4 { get; set; }
        public Int32 Poz5 { get; set; }
    }
}
