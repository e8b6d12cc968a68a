/*
 * Plain data holder whose six lower-case properties each store one value, with no behaviour.
 */
namespace PrilaDex.FK.Api.DAL.Entities
{
	/// <summary>
	/// Uklady Entity
	/// </summary>
	public class Uklady
	{
		public short rokId {
			get;
			set;
		}
		public int id {
			get;
			set;
		}
		public string nazwa {
			get;
			set;
		}
		public short typ {
			get;
			set;
		}
		public short dwustronny {
			get;
			set;
		}
		public short jednostka {
			get;
			set;
		}
	}
}
