/*
 * Plain data holder with no behaviour: an integer Id, two strings and two bool flags.
 */
namespace PrilaDex.FK.Api.DAL.Entities
{
	/// <summary>
	/// UserInfo Entity
	/// </summary>
	public class UserInfo
	{
		public int Id { get; set; }
		public string LoginName { get; set; }
		public bool Disabled { get; set; }
		public string UserType { get; set; }
		public bool Hidden { get; set; }
	}
}
