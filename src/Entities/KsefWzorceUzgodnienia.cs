/*
 * Links a Nip string with Rodzaj and Typ ints to an IdWzorca for one RokId; only Nip can be null.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class KsefWzorceUzgodnienia
    {
        public string Nip { get; set; }
        public Int32 Rodzaj { get; set; }
        public Int32 Typ { get; set; }
        public Int32 IdWzorca { get; set; }
        public short RokId { get; set; }
    }
}
