/*
 * Row of an id, eight string settings and five short fields.
 */
namespace PrilaDex.FK.Api.DAL.Entities
{
    public class ProfilImportu
    {
        public int id { get; set; }
        public string nazwaProfilu { get; set; }
        public string uzytkownik { get; set; }
        public string katalogDanych { get; set; }
        public string maskaPlikow { get; set; }
        public string szablon { get; set; }
        public string katalogZwrotny { get; set; }
        public string katalogArchiwum { get; set; }
        /// <summary>
        /// These five are short, not bool, so any number, not only 0 and 1, can be stored and read
        /// back; tests on them decide which values count as set.
        /// </summary>
        public short potwierdzDoArchiwum { get; set; }
        public short usunPoWczytaniu { get; set; }
        public short wzorcowy { get; set; }
        public short autosprawdzanie { get; set; }
        public string szablonXSLT { get; set; }
        public short czyViaPWF { get; set; }
    }
}
