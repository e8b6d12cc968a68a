using System;

namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// An EDP entry of an exchange rate difference for JPK_KR_PD, numbered from 1 in the order read.
    /// </summary>
    public class EDPEntryForExchangeRateDifferenceDTO
    {
        public string Period { get; set; }
        public DateTime? DocumentDate { get; set; }
        public DateTime? OperationDate { get; set; }
        public string EvidenceNumber { get; set; }
        public string Description { get; set; }
        public string TransactionAccount { get; set; }
        public decimal ExchangeRateDifferenceAmount { get; set; }
        public decimal TaxExchangeRateDifferenceAmount { get; set; }
        public decimal TaxExceptionCredit { get; set; }
        public decimal TaxExceptionDebit { get; set; }
        /// <summary>
        /// Not a column but numbered after reading: a field, which EF leaves alone when it reads rows.
        /// </summary>
        public int OrdinalNumber;
    }
}
