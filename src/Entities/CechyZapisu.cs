/*
 * Holds the same five values as CechyDokumentu, without its [Key] attribute, plus a virtual
 * TypyCech reference.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class CechyZapisu
    {
        public Int16 RokId { get; set; }
        public byte Rodzaj { get; set; }
        public Int32 Typ { get; set; }
        
        public Int32 Ojciec { get; set; }
        public Int32 Wartosc { get; set; }

        /// <summary>
        /// Virtual, so a derived type can override it and load the reference on first access.
        /// </summary>
        public virtual TypyCech TypCechy { get; set; }
    }
}
