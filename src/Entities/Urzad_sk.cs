/*
 * Plain data holder with no behaviour, in which each property stores one value. The nullable
 * rodzaj, katalog, flag and super allow an absent value.
 */
namespace PrilaDex.FK.Api.DAL.Entities
{
	/// <summary>
	/// Urzad_sk Entity
	/// </summary>
	public class Urzad_sk
	{
		public int id {
			get;
			set;
		}
		public string nazwa {
			get;
			set;
		}
		public string ulica {
			get;
			set;
		}
		public string nrdomu {
			get;
			set;
		}
		public string kod {
			get;
			set;
		}
		public string miejsce {
			get;
			set;
		}
		public string symbol {
			get;
			set;
		}
		public string rachunek {
			get;
			set;
		}
		public int pozycja {
			get;
			set;
		}
		public int? rodzaj {
			get;
			set;
		}
		public int? katalog {
			get;
			set;
		}
		/// <summary>
		/// Because aktywny is a bool, a new instance starts with false until it is set.
		/// </summary>
		public bool aktywny {
			get;
			set;
		}
		public byte typ {
			get;
			set;
		}
		public string znacznik {
			get;
			set;
		}
		public string skrot {
			get;
			set;
		}
		public short? flag {
			get;
			set;
		}
		public int? super {
			get;
			set;
		}
		public string kodUS {
			get;
			set;
		}
		public string swiftbic {
			get;
			set;
		}
	}
}
