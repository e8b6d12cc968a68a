/*
 * Row with an id, a nullable idProfilu, an Int16 operacja code, a uzytkownik string, one
 * dataCzasOperacji timestamp and two text fields.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class ImportLog
    {
        public int id { get; set; }
        public int? idProfilu { get; set; }
        public Int16 operacja { get; set; }
        public string uzytkownik { get; set; }
        public DateTime dataCzasOperacji { get; set; }
        public string nadawca { get; set; }
        public string uwagi { get; set; }
    }
}
