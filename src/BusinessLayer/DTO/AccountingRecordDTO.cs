/*
 * The data of one accounting record as settable properties with no logic: amounts and rates as
 * double, several keys and dates nullable, and the record's marks as a list of strings.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// Accounting record (entry) of a document.
    /// </summary>
    public class AccountingRecordDTO
    {
        public short YearId { get; set; }
        public int Id { get; set; }
        public string Currency { get; set; }
        public int? Table { get; set; }
        public int SettlementId { get; set; }
        /// <summary>
        /// Nullable, so a record need not point to a document; zero is not used to mean none.
        /// </summary>
        public int? DocumentId { get; set; }
        public int Position { get; set; }
        public int BreakdownNumber { get; set; }
        public short DescriptionType { get; set; }
        public short BreakdownNumberType { get; set; }
        /// <summary>
        /// Amounts, rates and courses are double, unlike the decimal values of the billing plan
        /// items, so sums can pick up binary rounding.
        /// </summary>
        public double Amount { get; set; }
        public double CurrencyAmount { get; set; }
        public short ParallelPostingMarker { get; set; }
        public short DecreePage { get; set; }
        public short Automaton { get; set; }
        public short CashAccountMarker { get; set; }
        /// <summary>
        /// Dates are nullable, so null rather than DateTime.MinValue means not set.
        /// </summary>
        public DateTime? PeriodDate { get; set; }
        public DateTime? AccountingRecordDate { get; set; }
        public string Description { get; set; }
        public int? Synthetic { get; set; }
        public int Position1 { get; set; }
        public int Position2 { get; set; }
        public int Position3 { get; set; }
        public int Position4 { get; set; }
        public int Position5 { get; set; }
        public double Course { get; set; }
        public short ExchangeRateDifferencesTransferMarker { get; set; }
        public string DocumentNumber { get; set; }
        public int OffsetAccountBreakdownsMarker { get; set; }
        public byte CourseType { get; set; }
        public short YearEndTransferPostings { get; set; }
        public double EuroCourse { get; set; }
        public double TransferPostingsAmount { get; set; }
        public double TransferPostingsCourse { get; set; }
        public DateTime? TransferPostingsDate { get; set; }
        public int? ContractId { get; set; }
        public short AccountingRecordVatMarker { get; set; }
        /// <summary>
        /// A Guid property that is never set holds Guid.Empty.
        /// </summary>
        public Guid UniqueDocumentId { get; set; }
        public DateTime? KPKWDate { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until the list is assigned; callers must create it
        /// before adding marks.
        /// </summary>
        public List<string> Marks { get; set; }
    }
}
