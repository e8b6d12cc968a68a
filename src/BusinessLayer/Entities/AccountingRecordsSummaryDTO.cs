namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Sums of the accounting records card index for one currency.
    /// </summary>
    public class AccountingRecordsSummaryDTO
    {
        public decimal DebitAmount { get; set; }
        public decimal CreditAmount { get; set; }
        public decimal CurrencyDebitAmount { get; set; }
        public decimal CurrencyCreditAmount { get; set; }
        public string Currency { get; set; }
    }
}
