/*
 * Row linked to its Dekl through the optional IdDekl and the virtual Dekl reference, holding its
 * field values in the PolaZess set. Most columns are nullable, so unset values stay null rather
 * than 0.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class DeklZes
    {
        internal DeklZes()
        {
            PolaZess = new HashSet<PolaZes>();
        }

        public int ID { get; set; }
        public int? IdDekl { get; set; }
        public int TypDekl { get; set; }
        public int? Param { get; set; }
        public int IdUser { get; set; }
        public DateTime? DataZes { get; set; }
        public DateTime? Okres { get; set; }
        public int? Flag { get; set; }
        public byte? Stan { get; set; }
        public int? IdBilans { get; set; }
        public int? IdRW { get; set; }
        public int? StatusEDeklaracji { get; set; }
        /// <summary>
        /// A plain nullable int with no navigation property; nothing here loads the row it names.
        /// </summary>
        public int? ParentDeklZes { get; set; }
        public Guid? DataGuid { get; set; }
        /// <summary>
        /// Doubles, not decimal: 0.1 + 0.2 in double gives 0.30000000000000004, so sums of these
        /// carry binary rounding.
        /// </summary>
        public double? KwotaZaplaty { get; set; }
        public double? KwotaPrzeniesienia { get; set; }
        public double? KwotaZwrotu { get; set; }
        public short? NrUwagi { get; set; }
        public Guid? JpkGuid { get; set; }
        public DateTime? DataModyfikacji { get; set; }
        public Guid? EDeklaracjaGuid { get; set; }

        public virtual ICollection<PolaZes> PolaZess { get; private set; }
        public virtual Dekl Dekl { get; set; }
    }
}
