/*
 * Plain data holder with no behaviour: two numeric ids, several strings and two byte flags,
 * waznaNotatka and odziedziczony, which default to 0.
 */
namespace PrilaDex.FK.Api.DAL.Entities
{
	/// <summary>
	/// Current Financial Year Accounts Symbol Vat View
	/// </summary>
	public class ZnacznikiKonta
	{
		public short rokId { get; set; }
		public int kontoId { get; set; }
		public string znacznikJpk1 { get; set; }
		public string znacznikJpk2 { get; set; }
		public string znacznikJpkPd { get; set; }
		public string notatka { get; set; }
		public byte waznaNotatka { get; set; }
		public byte odziedziczony { get; set; }
		public string konto { get; set; }
	}
}
