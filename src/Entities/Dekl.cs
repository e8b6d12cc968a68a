/*
 * Row with two child sets, DeklZess and PolaDekls, created empty when it is built; the internal
 * constructor limits new to this assembly.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class Dekl
    {
        internal Dekl()
        {
            DeklZess = new HashSet<DeklZes>();
            PolaDekls = new HashSet<PolaDekl>();
        }

        public int ID { get; set; }
        public int TypDekl { get; set; }
        public string Nazwa { get; set; }
        public string Wzor { get; set; }
        public int Rodzaj { get; set; }
        public string Autor { get; set; }
        public DateTime Poczatek { get; set; }
        public short Aktywny { get; set; }
        public int Idx { get; set; }

        /// <summary>
        /// Private setters stop callers from replacing the sets. HashSet compares these types by
        /// reference, so one instance added twice is kept once, while two instances with the same
        /// ID are both kept.
        /// </summary>
        public virtual ICollection<DeklZes> DeklZess { get; private set; }
        public virtual ICollection<PolaDekl> PolaDekls { get; private set; }
    }
}
