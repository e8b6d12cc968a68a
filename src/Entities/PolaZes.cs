/*
 * Value row linked to its DeklZes through IdZesDekl and the virtual DeklZes reference, and
 * optionally to a PolaDekl through IdPolaDekl. Values sit in typed nullable slots, with second and
 * third slots for some types, so a reader has to pick the slot that matches the field.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class PolaZes
    {
        internal PolaZes()
        {
        }
        public int ID { get; set; }
        public int IdZesDekl { get; set; }
        public int NrPola { get; set; }
        /// <summary>
        /// Nullable, so a value row can exist with no PolaDekl linked.
        /// </summary>
        public int? IdPolaDekl { get; set; }

        //five types of values
        public Double? ValKwota { get; set; }
        public String ValString { get; set; }
        public Int16? ValCheck { get; set; }
        public Int32? ValInt { get; set; }
        public DateTime? ValData { get; set; }

        /// <summary>
        /// Any of these extra slots may be null while the first slot of its type is set.
        /// </summary>
        public Double? ValKwota2 { get; set; }
        public String ValString2 { get; set; }
        public String ValString3 { get; set; }
        public Int16? ValCheck2 { get; set; }
        public DateTime? ValData2 { get; set; }
        public DateTime? ValData3 { get; set; }

        public String ExtendedFields { get; set; }

        public virtual DeklZes DeklZes { get; set; }
    }
}
