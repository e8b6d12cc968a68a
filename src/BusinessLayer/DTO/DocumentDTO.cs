/*
 * The columns of one accounting document as settable properties with no logic. Amounts and rates
 * are doubles, most dates and reference keys are nullable, and the document's pattern is kept as
 * the DocumentPattern enum.
 */
using System;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// Accounting document (FK.dokumenty).
    /// </summary>
    public class DocumentDTO
    {
        public short YearId { get; set; }
        public byte Source { get; set; }
        /// <summary>
        /// YearId and Id are separate fields, and neither is checked here.
        /// </summary>
        public int Id { get; set; }
        public int Errors { get; set; }
        public string Shortcut { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// IntroductionDate is the only date that is not nullable, so an unset value reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime IntroductionDate { get; set; }
        public DateTime? DocumentDate { get; set; }
        public DateTime? PeriodDate { get; set; }
        public DateTime? OperationDate { get; set; }
        public DateTime? ReceiptDate { get; set; }
        public int SettlementId { get; set; }
        /// <summary>
        /// Amount, CurrencyAmount and TotalAmount are separate doubles; nothing here keeps them
        /// consistent with each other.
        /// </summary>
        public double Amount { get; set; }
        public double CurrencyAmount { get; set; }
        public double TotalAmount { get; set; }
        public int? Table { get; set; }
        public byte CourseType { get; set; }
        public string Currency { get; set; }
        public string CorrectionName { get; set; }
        public DateTime? CorrectionDate { get; set; }
        public short? PeriodNumberingTemplateType { get; set; }
        public string Signature { get; set; }
        public int? ContractorId { get; set; }
        public string Nip { get; set; }
        public short Automatical { get; set; }
        /// <summary>
        /// Flag (short) and Flags (int) are two distinct fields; setting one leaves the other
        /// unchanged.
        /// </summary>
        public short Flag { get; set; }
        public short PostingJournalPeriod { get; set; }
        public int PostingJournalNumber { get; set; }
        public double CashReportInitialBalance { get; set; }
        public double CashReportOfAccountingRecordsBalance { get; set; }
        public short YearEndTransferPostingMarker { get; set; }
        /// <summary>
        /// An enum property, so an unset pattern reads as the enum's zero value.
        /// </summary>
        public DocumentPattern Pattern { get; set; }
        public double NonIncludedInRegisterAmount { get; set; }
        public double ExchangeRate { get; set; }
        public double EuroExchangeRate { get; set; }
        public int? LogId { get; set; }
        public int Flags { get; set; }
        public double? OffBalanceSheetPostingsAdditionalAmount { get; set; }
        public string Marker { get; set; }
        public int TemplateId { get; set; }
        public int? TriangularTransactionContractor { get; set; }
        /// <summary>
        /// Not nullable, so it holds Guid.Empty until set, while DocumentRepositoryGuid and
        /// ExternalGuid use null for no value.
        /// </summary>
        public Guid UniqueDocumentId { get; set; }
        public short DocumentRepositoryStatus { get; set; }
        public short LorvomexConnectDocumentStatus { get; set; }
        /// <summary>
        /// Nullable: a document may carry no separate contractor data.
        /// </summary>
        public int? ContractorDataId { get; set; }
        public short PostingJournalType { get; set; }
        /// <summary>
        /// Nullable, so null is distinct from a value of zero.
        /// </summary>
        public short? SplitPaymentFlags { get; set; }
        public string StandardAuditFileV7Attributes { get; set; }
        public DateTime? CustomsClearanceDate { get; set; }
        public short KsefStatus { get; set; }
        public Guid? DocumentRepositoryGuid { get; set; }
        public string KsefNumber { get; set; }
        public DateTime? PaymentTerm { get; set; }
        public DateTime? PayDate { get; set; }
        public string Origin { get; set; }
        public DateTime? KsefDate { get; set; }
        public string KsefCorrectionNumber { get; set; }
        public string ReferenceNumber { get; set; }
        public Guid? ExternalGuid { get; set; }
        public int? ContractorSellerOrBuyerId { get; set; }
        public int? ContractorSellerOrBuyerDataId { get; set; }
        public int? Position { get; set; }
    }
}
