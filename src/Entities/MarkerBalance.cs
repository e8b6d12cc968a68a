/*
 * Holds a ZnacznikPd string with two decimal sums, SaldoWn and SaldoMa, each 0 until set.
 */
namespace PrilaDex.FK.Api.DAL.Entities
{
    public class MarkerBalance
    {
        public string ZnacznikPd { get; set; }
        public decimal SaldoWn { get; set; }
        public decimal SaldoMa { get; set; }
    }
}
