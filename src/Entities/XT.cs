/*
 * Plain data holder with no behaviour, in which each property stores one value of a record.
 */
using System;


namespace PrilaDex.FK.Api.DAL.Entities
{
	/// <summary>
	/// XT Entity
	/// </summary>
	public class XT
	{
		public int Id { get; set; }
		public short Flag { get; set; }
		public short Subtyp { get; set; }
		public short Typ { get; set; }
		/// <summary>
		/// Super, Root, Zawartosc and Klient are nullable ints, and Data_od and Data_do may be
		/// null, so any of them can be unset.
		/// </summary>
		public int? Super { get; set; }
		public int? Root { get; set; }
		public short Podkatalog { get; set; }
		public int? Zawartosc { get; set; }
		public string Kod { get; set; }
		public string Nazwa { get; set; }
		public short Baza { get; set; }
		public int? Klient { get; set; }
		public double Wartosc { get; set; }
		public DateTime? Data_od { get; set; }
		public DateTime? Data_do { get; set; }
		public int? DokumentRokId { get; set; }
	}
}
