/*
 * Holds rokId and kontoId with two znacznikJpk strings and konto text, which is stored as written
 * rather than split into parts.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class ZnacznikiKontaExt
    {
        public Int16 rokId { get; set; }
        public Int32 kontoId { get; set; }
        public string znacznikJpk1 { get; set; }
        public string znacznikJpk2 { get; set; }
        public string konto { get; set; }
    }
}
