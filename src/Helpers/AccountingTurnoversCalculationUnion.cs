/*
 * Holds one row of a turnover calculation, keyed by year and six account segments (Syntetyka, then
 * Poziom1 to Poziom5). It carries debit and credit pairs for the period, for the year to date, and
 * for BO and OR amounts in A, R and T variants. Only the A variant has an extra OR pair suffixed
 * WithPeriod. Every member is a plain settable property.
 */
namespace PrilaDex.FK.Api.DAL.Helpers
{
    public class AccountingTurnoversCalculationUnion
    {
        public short RokId { get; set; }
        public int Syntetyka { get; set; }
        public int Poziom1 { get; set; }
        public int Poziom2 { get; set; }
        public int Poziom3 { get; set; }
        public int Poziom4 { get; set; }
        public int Poziom5 { get; set; }
        public decimal DebitAmount { get; set; }
        public decimal CreditAmount { get; set; }
        public decimal DebitAmountYTD { get; set; }
        public decimal CreditAmountYTD { get; set; }
        public decimal BODebitAmountA { get; set; }
        public decimal BOCreditAmountA { get; set; }
        public decimal ORDebitAmountA { get; set; }
        public decimal ORCreditAmountA { get; set; }
        /// <summary>
        /// This pair exists only for the A variant, and R and T have no counterpart.
        /// </summary>
        public decimal ORDebitAmountA_WithPeriod { get; set; }
        public decimal ORCreditAmountA_WithPeriod { get; set; }
        public decimal BODebitAmountR { get; set; }
        public decimal BOCreditAmountR { get; set; }
        public decimal ORDebitAmountR { get; set; }
        public decimal ORCreditAmountR { get; set; }
        public decimal BODebitAmountT { get; set; }
        public decimal BOCreditAmountT { get; set; }
        public decimal ORDebitAmountT { get; set; }
        public decimal ORCreditAmountT { get; set; }
        public int Remark { get; set; }
    }
}
