/*
 * Row made of Int16 and Int32 numbers, byte fields and strings, with no nullable value type among
 * them, so every unset number reads as 0.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class DefinicjeDokumentow
    {
        public Int16 RokId { get; set; }
        public string DSkrot { get; set; }
        public Int16 DWzor { get; set; }
        public Int32 Id { get; set; }
        public string DNazwa { get; set; }
        /// <summary>
        /// Rejestr and Rejestr2 are plain non-nullable ints with no navigation property, so a row
        /// lacking either holds 0 rather than null.
        /// </summary>
        public Int32 Rejestr { get; set; }
        public Int16 DForm { get; set; }
        public Int16 DZs { get; set; }
        public byte DAktywny { get; set; }
        public byte AutoTrans { get; set; }
        public Int32 TerminTrans { get; set; }
        public byte KonfOkres { get; set; }
        public Int16 DFR { get; set; }
        public byte Korekta { get; set; }
        public string KontoKasy { get; set; }
        /// <summary>
        /// Byte fields hold only 0 to 255; Flagi below is a separate Int32.
        /// </summary>
        public byte DED { get; set; }
        public byte VatWal { get; set; }
        public string Waluta { get; set; }
        public byte DUE { get; set; }
        public byte DUsl { get; set; }
        public byte VatOkres { get; set; }
        public Int32 Rejestr2 { get; set; }
        public byte DZero { get; set; }
        public Int32 Flagi { get; set; }
    }
}
