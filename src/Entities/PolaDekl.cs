/*
 * Row linked back to its Dekl through IdDekl and the virtual Dekl reference, with number, type,
 * size, text and ExtendedProperties columns.
 */
namespace PrilaDex.FK.Api.DAL.Entities
{
    public class PolaDekl
    {
        /// <summary>
        /// Empty internal constructor, so only code in this assembly can create a PolaDekl with
        /// new.
        /// </summary>
        internal PolaDekl()
        {
        }
        
        public int ID { get; set; }
        public int IdDekl { get; set; }
        public int NrPola { get; set; }
        public short WidoczneUI { get; set; }
        public int PoleDekl { get; set; }
        public short Typ { get; set; }
        public int Atrybut { get; set; }
        public short Rozmiar { get; set; }
        public string Opis { get; set; }
        public string Makro { get; set; }
        public int Idx { get; set; }
        public string ExtendedProperties { get; set; }

        public virtual Dekl Dekl { get; set; }
    }
}
