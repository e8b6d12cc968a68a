/*
 * Internal row with RokId and the same six int fields as DbAccount, without inheriting from it,
 * plus four nullable decimal sums and two Int32 values. Null and 0 stay distinct in the sums, and
 * adding a null gives null, so 5m + null is null.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Helpers
{
    internal class SummedRecords
    {
        public short RokId { get; set; }
        public Int32 Syntetyka { get; set; }
        public Int32 Poziom1 { get; set; }
        public Int32 Poziom2 { get; set; }
        public Int32 Poziom3 { get; set; }
        public Int32 Poziom4 { get; set; }
        public Int32 Poziom5 { get; set; }
        public Decimal? DebitAmount { get; set; }
        public decimal? CreditAmount { get; set; }
        public decimal? DebitAmountYTD { get; set; }
        public decimal? CreditAmountYTD { get; set; }
        public Int32 HasInactiveChildAccounts { get; set; }
        public Int32 Remark { get; set; }
    }
}
