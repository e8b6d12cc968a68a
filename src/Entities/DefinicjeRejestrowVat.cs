/*
 * Row with an Int32 Id, a name, Int16 settings, a double DefStawka, an Int32 Flagi and a KodKraju
 * string.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class DefinicjeRejestrowVat
    {
        public Int32 Id { get; set; }
        public string RNazwa { get; set; }
        public Int16 RZs { get; set; }
        public Int16 RFr { get; set; }
        public Int16 SrTrwale { get; set; }
        public Int16 Zablok { get; set; }
        public Int16 DefAbc { get; set; }
        /// <summary>
        /// A double, so a value such as 0.1 is stored in binary and may not compare equal to the
        /// same decimal figure.
        /// </summary>
        public Double DefStawka { get; set; }
        public byte Warunkowy { get; set; }
        public Int16? OkresWarunkowy { get; set; }
        public Int16? OkresPodst { get; set; }
        public Int16 Wykazuj { get; set; }
        public Int32 Flagi { get; set; }
        public string KodKraju { get; set; }
    }
}
