using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    /// <summary>
    /// Id/name pair for a template or marker within a year. Super refers to a parent entry.
    /// </summary>
    public class NazwaWzorcaLubZnacznika
    {
        public int Id { get; set; }
        public short RokId { get; set; }
        public int Super { get; set; }
        public string Nazwa { get; set; }
    }

    /// <summary>
    /// Links a NIP to a template Id per kind, type and year.
    /// </summary>
    public class KsefWzorceUzgodnienia
    {
        public string Nip { get; set; }
        public Int32 Rodzaj { get; set; }
        public Int32 Typ { get; set; }
        public Int32 IdWzorca { get; set; }
        public short RokId { get; set; }
    }

}
