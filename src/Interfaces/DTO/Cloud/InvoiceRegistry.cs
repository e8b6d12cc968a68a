namespace PrilaDex.FK.Api.Interfaces.DTO.Cloud
{
    /// <summary>
    /// One VAT register line in the cloud preview, in PLN and in the document currency.
    /// </summary>
    public class InvoiceRegistry
    {
        public decimal NetAmount { get; set; }
        public decimal VatAmount { get; set; }
        public decimal GrossAmount { get; set; }
        public decimal CurrencyNetAmount { get; set; }
        public decimal CurrencyVatAmount { get; set; }
        public decimal CurrencyGrossAmount { get; set; }
        public decimal VatRate { get; set; }
    }
}
