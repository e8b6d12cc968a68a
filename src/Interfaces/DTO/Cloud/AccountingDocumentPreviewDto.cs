/*
 * Holds one document preview in settable properties; the ledger rows and VAT register lines sit in
 * two lists, while the nullable totals at the end stand apart from them.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.Interfaces.DTO.Cloud
{
    /// <summary>
    /// The cloud preview of a posted accounting document: header, contractor, ledger entries,
    /// VAT registers and totals.
    /// </summary>
    public class AccountingDocumentPreviewDto
    {
        public string DocumentStatusDescription { get; set; }
        public string DocumentTypeShortcut { get; set; }
        public string DocumentTypeFullName { get; set; }
        public string DocumentNumber { get; set; }
        public string NumberKsef { get; set; }
        public DateTime OperationDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public ContractorData ContractorData { get; set; }
        public int? ContractorId { get; set; }
        /// <summary>
        /// Unlike the DateTime dates above, this issue date is kept as a string and passed on as
        /// text without parsing.
        /// </summary>
        public string DataWystawieniaKsef { get; set; }
        public string Description { get; set; }
        public Guid Guid { get; set; }
        public bool? IsCorrection { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// ToPay and Paid are non-nullable decimals, so an unset value reads as 0.
        /// </summary>
        public decimal ToPay { get; set; }
        public DateTime? PaymentDeadline { get; set; }
        public decimal Paid { get; set; }
        public DateTime IssueDate { get; set; }
        public int Jpk { get; set; }
        public string Name { get; set; }
        public string IssuerLogin { get; set; }
        /// <summary>
        /// Both lists are null on a new object; nothing here creates them.
        /// </summary>
        public List<InvoiceEntry> InvoiceEntries { get; set; }
        public List<InvoiceRegistry> InvoiceRegisters { get; set; }
        /// <summary>
        /// Nullable, so a preview can leave these totals unset instead of showing 0.
        /// </summary>
        public decimal? Value { get; set; }
        public decimal? ValueVat { get; set; }
        public decimal? ValueGross { get; set; }
        public decimal? VatRate { get; set; }
    }
}
