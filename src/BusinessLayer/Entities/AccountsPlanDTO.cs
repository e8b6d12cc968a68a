/*
 * Mirrors a chart-of-accounts row, keeping the lower-case property names as they stand. It holds
 * numeric codes, two strings, a Guid and rokId, with no logic.
 */
using System;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Row of the chart of accounts (FK.plankont).
    /// </summary>
    public class AccountsPlanDTO
    {
        public int id { get; set; }
        public byte analit { get; set; }
        public byte typ { get; set; }
        public byte podtyp { get; set; }
        public byte flagi { get; set; }
        public string skrot { get; set; }
        public string nazwa { get; set; }
        public int syntet { get; set; }
        /// <summary>
        /// typ1 to typ5 pair with wart1 to wart5 by number. The five pairs are kept as separate
        /// fields rather than a list.
        /// </summary>
        public int typ1 { get; set; }
        public int wart1 { get; set; }
        public int typ2 { get; set; }
        public int wart2 { get; set; }
        public int typ3 { get; set; }
        public int wart3 { get; set; }
        public int typ4 { get; set; }
        public int wart4 { get; set; }
        public int typ5 { get; set; }
        public int wart5 { get; set; }
        /// <summary>
        /// generacja is the only nullable int, so it alone can be absent rather than zero.
        /// </summary>
        public int? generacja { get; set; }
        public byte kontrolaSaldaWB { get; set; }
        public byte kontoKK { get; set; }
        public int kontrolaRozrach { get; set; }
        public short rvat { get; set; }
        public short listek { get; set; }
        public Guid guid { get; set; }
        public short rokId { get; set; }
    }
}
