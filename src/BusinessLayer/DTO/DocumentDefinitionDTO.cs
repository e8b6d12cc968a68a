/*
 * Holds one year's settings for a document type as plain settable properties with no validation. A
 * new instance has every string null and every number zero until a caller fills it.
 */
using System;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// Definition of a document type of a year.
    /// </summary>
    public class DocumentDefinitionDTO
    {
        public short YearId { get; set; }
        public string DocumentShortcut { get; set; }
        public DocumentPattern DocumentPattern { get; set; }
        public int Id { get; set; }
        public string FullName { get; set; }
        public int Register { get; set; }
        public short DocumentForm { get; set; }
        public RegisterType RegisterType { get; set; }
        /// <summary>
        /// The byte-typed markers hold plain numbers. The class neither limits them to 0 and 1 nor
        /// ties them to each other.
        /// </summary>
        public byte ActiveMarker { get; set; }
        public short InvoiceBillMarker { get; set; }
        public byte CorrectionMarker { get; set; }
        public byte AutomaticTransactionMarker { get; set; }
        public int TimeIntervalMarker { get; set; }
        public byte PostingPeriodMarker { get; set; }
        public string CashAccount { get; set; }
        public byte ExtendedDecreesMarker { get; set; }
        public byte CurrencyRegisterVatMarker { get; set; }
        public string Currency { get; set; }
        public byte UeMarker { get; set; }
        public byte ServiceMarker { get; set; }
        public byte RegisterPeriodMarker { get; set; }
        public int SpecialDocumentRegisterPeriodMarker { get; set; }
        public byte AllowZeroMarker { get; set; }
        /// <summary>
        /// Flags is a plain int, and no bits are named here.
        /// </summary>
        public int Flags { get; set; }
    }
}
