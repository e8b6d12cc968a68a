/*
 * Pairs two strings, Pozycja and Nip; Pozycja is text here, not a number.
 */
namespace PrilaDex.FK.Api.DAL.Entities
{
    public class JpkKrPd_Kontrahent
    {
        public string Pozycja { get; set; }
        public string Nip { get; set; }
    }
}
