/*
 * Plain data holder with no behaviour, in which each property stores one value of a record.
 * Nullable types (int?, DateTime? and the enum) allow an absent value, while the non-nullable
 * numbers default to zero.
 */
using System;


namespace PrilaDex.FK.Api.DAL.Entities
{
	/// <summary>
	/// Rejestry Vat Entity
	/// </summary>
	public class RejestryVat
	{
		public int Id { get; set; }
		public int Def { get; set; }
		public DateTime? Okres { get; set; }
		public short RokDok { get; set; }
		public int DId { get; set; }
		public int? Kontrahent { get; set; }
		public int? KontrahentStalyId { get; set; }
		public int? KontrahentJednId { get; set; }
		public short OkrDok { get; set; }
		/// <summary>
		/// String properties start as null on a new instance until they are set.
		/// </summary>
		public string NumerWl { get; set; }
		public DateTime? DataDok { get; set; }
		public DateTime? DataWS { get; set; }
		public string Nip { get; set; }
		public short TypAbc { get; set; }
		public short Oczek { get; set; }
		public short Nienaliczany { get; set; }
		public DateTime? DataKor { get; set; }
		public string NumerKor { get; set; }
		/// <summary>
		/// Amounts here and in the currency variants below are stored as double, so arithmetic on
		/// them is binary floating point rather than decimal.
		/// </summary>
		public double Stawka { get; set; }
		public double Brutto { get; set; }
		public double Netto { get; set; }
		public double Vat { get; set; }
		public double DoZaplaty { get; set; }
		public int PozNum { get; set; }
		public int RozId { get; set; }
		public short SOczek { get; set; }
		public string Sygnatura { get; set; }
		public string Znacznik { get; set; }
		public byte Ue { get; set; }
		public byte Usluga { get; set; }
		public double BruttoWaluta { get; set; }
		public double NettoWaluta { get; set; }
		public double VatWaluta { get; set; }
		public int? Rozbicie { get; set; }
		/// <summary>
		/// Uses the nullable RegisterBreakdownType enum from the business layer, so null means no
		/// value rather than the enum's zero member.
		/// </summary>
		public BusinessLayer.Enums.RegisterBreakdownType? Dekretacja { get; set; }
		public int? Danekh { get; set; }
		public string AtrJpkV7 { get; set; }
		public string KrajDostawy { get; set; }
		public string KrajWysylki { get; set; }
		public short RodzajDostawy { get; set; }
		public DateTime? KorektaOss { get; set; }
		public string OkresPierwotnyOpis { get; set; }
		public string OkresOpis { get; set; }
		public string ABCD { get; set; }
		public string KorektaOssOpis { get; set; }
		public string ZnacznikTag { get; set; }
		public string StawkaOpis { get; set; }
		public string KontrahentNumer { get; set; }
		public string RodzajDostawyOpis { get; set; }
	}
}
