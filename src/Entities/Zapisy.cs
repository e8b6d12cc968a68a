/*
 * Maps one record row to settable properties: its amounts and rates as double, nullable dates, the
 * account as Synt plus five position levels, and its feature values as the Cechy collection.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.DAL.Entities
{
    /// <summary>
    /// Accounting record (FK.zapisy) with its feature values.
    /// </summary>
    public class Zapisy
    {
        public int Id { get; set; }
        public short RokId { get; set; }
        public string Waluta { get; set; }
        public int? Tabela { get; set; }
        public int IdDlaRozliczen { get; set; }
        public int? Dokument { get; set; }
        public int Pozycja { get; set; }
        public int Rozbicie { get; set; }
        public short Typopisu { get; set; }
        public short TypRozb { get; set; }
        /// <summary>
        /// Kwota, Wkwota and the rate and conversion amounts below are double, while the DTOs in
        /// this document use decimal, so every transfer between them passes through binary floating
        /// point.
        /// </summary>
        public double Kwota { get; set; }
        public double Wkwota { get; set; }
        public short ZapisRownolegly { get; set; }
        public short Strona { get; set; }
        public short Automat { get; set; }
        public short KontoRap { get; set; }
        public DateTime? Dataokr { get; set; }
        public DateTime? DataZap { get; set; }
        public string Opis { get; set; }
        /// <summary>
        /// Synt may be null, but Poz1 to Poz5 are plain ints and hold 0 on a new object until set.
        /// </summary>
        public int? Synt { get; set; }
        public int Poz1 { get; set; }
        public int Poz2 { get; set; }
        public int Poz3 { get; set; }
        public int Poz4 { get; set; }
        public int Poz5 { get; set; }
        public double Kurs { get; set; }
        public short Przeks { get; set; }
        public string NumerDok { get; set; }
        public int NrRozbKP { get; set; }
        public byte Typkursu { get; set; }
        public short PrzeksKR { get; set; }
        public double KursEuro { get; set; }
        public double PrzeksKwota { get; set; }
        public double PrzeksKurs { get; set; }
        public DateTime? PrzeksData { get; set; }
        public int? KontraktId { get; set; }
        public short ZapisVat { get; set; }
        /// <summary>
        /// A new object holds Guid.Empty here until a value is assigned.
        /// </summary>
        public Guid Uid { get; set; }
        public DateTime? DataKPKW { get; set; }
        /// <summary>
        /// Null on a new object, since no constructor here creates the collection.
        /// </summary>
        public ICollection<CechyZapisu> Cechy { get; set; }
    }
}
