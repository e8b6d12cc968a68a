/*
 * Carries one VAT register entry as settable properties with no calculation between them. It holds
 * its document, contractor links, dates, amounts in base and foreign currency, a breakdown link
 * and ready-made description strings.
 */
using System;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// Entry of a VAT register.
    /// </summary>
    public class VatRegisterDTO
    {
        public int Id { get; set; }
        public int RegistryDefinitionId { get; set; }
        public DateTime? PeriodDate { get; set; }
        public short DocumentYearId { get; set; }
        public int DocumentId { get; set; }
        /// <summary>
        /// Three nullable contractor ids sit side by side, and the class does not require that only
        /// one of them is set.
        /// </summary>
        public int? ContractorId { get; set; }
        public int? FixedContractorId { get; set; }
        public int? OneTimeContractorId { get; set; }
        public short DocumentPeriodNumber { get; set; }
        public string DocumentName { get; set; }
        public DateTime? DocumentDate { get; set; }
        public DateTime? ReceiptOrBusinessOperationsDate { get; set; }
        public string Nip { get; set; }
        public short PurchaseRegisterType { get; set; }
        public short NonAssignedPeriodMarker { get; set; }
        public short AccruedRegisterMarker { get; set; }
        public DateTime? CorrectedDocumentDate { get; set; }
        public string CorrectedDocumentNumber { get; set; }
        /// <summary>
        /// Rate and the amounts are double, not decimal, and nothing here ties them together. With
        /// NetAmount 100 and VatAmount 23, GrossAmount holds whatever the caller set, not a
        /// computed 123.
        /// </summary>
        public double Rate { get; set; }
        public double GrossAmount { get; set; }
        public double NetAmount { get; set; }
        public double VatAmount { get; set; }
        public double PaymentAmount { get; set; }
        public int PositionNumber { get; set; }
        public int SettlementId { get; set; }
        public short CashMethodVatAssignmentsMarker { get; set; }
        public string Signature { get; set; }
        public string Marker { get; set; }
        public byte UeMarker { get; set; }
        public byte ServiceMarker { get; set; }
        public double CurrencyGrossAmount { get; set; }
        /// <summary>
        /// The foreign-currency amounts sit beside the base amounts, and no rate converts one into
        /// the other here.
        /// </summary>
        public double CurencyNetAmount { get; set; }
        public double CurencyVatAmount { get; set; }
        /// <summary>
        /// VatRegisterBreakdownParentId and VatRegisterBreakdownType are both nullable, so an entry
        /// without a breakdown leaves both null.
        /// </summary>
        public int? VatRegisterBreakdownParentId { get; set; }
        public RegisterBreakdownType? VatRegisterBreakdownType { get; set; }
        public int? ContractorDataId { get; set; }
        public string JpkV7Attributes { get; set; }
        public string DeliveryCountryCode { get; set; }
        public string ShippingCountryCode { get; set; }
        public short DeliveryKind { get; set; }
        public DateTime? OssProcedureCorrectionDate { get; set; }
        /// <summary>
        /// From here on, the strings are display descriptions kept apart from the coded fields
        /// above. Changing Rate, for example, does not update RateDescription.
        /// </summary>
        public string PrimaryPeriodDescription { get; set; }
        public string PeriodDescription { get; set; }
        public string ABCDDescription { get; set; }
        public string OssProcedureCorrectionDescription { get; set; }
        public string MarkerDescription { get; set; }
        public string RateDescription { get; set; }
        public string ContractorNumber { get; set; }
        public string DeliverKindDescription { get; set; }
    }
}
