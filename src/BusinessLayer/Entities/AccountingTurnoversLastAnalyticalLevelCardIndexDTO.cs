namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Row (or summary) of the turnovers on the last analytical level card index.
    /// </summary>
    public class AccountingTurnoversLastAnalyticalLevelCardIndexDTO
    {
        public decimal BODebitAmount { get; set; }
        public decimal BOCreditAmount { get; set; }
        public decimal DebitAmount { get; set; }
        public decimal CreditAmount { get; set; }
        public decimal AccumulatedDebit { get; set; }
        public decimal AccumulatedCredit { get; set; }
        public decimal BalanceDebit { get; set; }
        public decimal BalanceCredit { get; set; }
    }
}
