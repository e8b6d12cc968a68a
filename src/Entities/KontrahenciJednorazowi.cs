/*
 * Row of RokId and Id with Nip, Nazwa and four further strings. NumerDomu and NumerMieszk are
 * strings, so values containing letters or slashes fit.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class KontrahenciJednorazowi
    {
        public Int16 RokId { get; set; }
        public Int32 Id { get; set; }
        public string Nip { get; set; }
        public string Nazwa { get; set; }
        public string Miejscowosc { get; set; }
        public string Ulica { get; set; }
        public string NumerDomu { get; set; }
        public string NumerMieszk { get; set; }
        public string Kod { get; set; }
    }
}
