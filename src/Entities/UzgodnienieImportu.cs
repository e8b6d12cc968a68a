/*
 * Row tying optional idLog and idProfilu ints to an Int16 typ, the nad and odb strings and a
 * rokId.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class UzgodnienieImportu
    {
        public int id { get; set; }
        public int? idLog { get; set; }
        public int? idProfilu { get; set; }
        public Int16 typ { get; set; }
        public string nad { get; set; }
        public string odb { get; set; }
        public Int16 rokId { get; set; }
    }
}
