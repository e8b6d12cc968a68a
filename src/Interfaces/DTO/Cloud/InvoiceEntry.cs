namespace PrilaDex.FK.Api.Interfaces.DTO.Cloud
{
    /// <summary>
    /// One row of ledger entries (debit and credit side of a position) in the cloud preview.
    /// </summary>
    public class InvoiceEntry
    {
        public int Position { get; set; }
        public bool IsParallel { get; set; }
        public string Description { get; set; }
        public string DebitAccount { get; set; }
        public decimal DebitAmount { get; set; }
        public string DebitCurrency { get; set; }
        public string CreditAccount { get; set; }
        public decimal CreditAmount { get; set; }
        public string CreditCurrency { get; set; }
    }
}
