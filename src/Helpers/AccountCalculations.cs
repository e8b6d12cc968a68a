/*
 * Holds one account's figures for a year: opening balances, period and year-to-date turnovers and
 * closing balances, each split into debit and credit. It also carries the six-level sort key of
 * IAccountSort, so AccountSortExtensions can read how deep the account sits.
 */
namespace PrilaDex.FK.Api.DAL.Helpers
{
    using PrilaDex.FK.Api.BusinessLayer.Interfaces;

    internal class AccountCalculations : IAccountSort
    {
        public short YearId { get; set; }
        public decimal DebitOpeningBalance { get; set; }
        public decimal CreditOpeningBalance { get; set; }
        public decimal DebitAmount { get; set; }
        public decimal CreditAmount { get; set; }
        public decimal DebitAmountYTD { get; set; }
        public decimal CreditAmountYTD { get; set; }
        public decimal DebitBalance { get; set; }
        public decimal CreditBalance { get; set; }
        /// <summary>
        /// Sort0 to Sort5 hold the account's key by level, and zero marks an unused level, which is
        /// what GetLevel relies on.
        /// </summary>
        public int Sort0 { get; set; }
        public int Sort1 { get; set; }
        public int Sort2 { get; set; }
        public int Sort3 { get; set; }
        public int Sort4 { get; set; }
        public int Sort5 { get; set; }
        public int Remark { get; set; }
    }
}
