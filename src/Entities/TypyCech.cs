/*
 * Row with RokId, Rodzaj and Id, a name and description, a Znaczenie byte and a Baza string;
 * CechyZapisu.TypCechy refers to it.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class TypyCech
    {
        public short RokId { get; set; }
        public byte Rodzaj { get; set; }
        public int Id { get; set; }
        public string Nazwa { get; set; }
        public String Opis { get; set; }
        public Byte Znaczenie { get; set; }
        public string Baza { get; set; }
    }
}
