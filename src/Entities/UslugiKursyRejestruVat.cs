/*
 * Plain data holder with no behaviour. ExtId and Data are nullable, so either may be absent, while
 * the other values default to zero or null.
 */
using System;


namespace PrilaDex.FK.Api.DAL.Entities
{
	/// <summary>
	/// UslugiKursyRejestruVat Entity
	/// </summary>
	public class UslugiKursyRejestruVat
	{
		public int Id { get; set; }
		public short RokId { get; set; }
		public int DokId { get; set; }
		public int? ExtId { get; set; }
		public short TypExt { get; set; }
		public string Nazwa { get; set; }
		public double Wartosc { get; set; }
		public DateTime? Data { get; set; }
		public byte TypKursu { get; set; }
	}
}
