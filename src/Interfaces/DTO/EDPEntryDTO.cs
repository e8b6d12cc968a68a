/*
 * Carries one EDP entry: period, amount, category, optional declaration link, status, account, and
 * the document, settlement and contractor data stored with it.
 */
using System;

namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// EDP (tax records) entry stored in FK.TABEXC.
    /// </summary>
    public class EDPEntryDTO
    {
        public int Id { get; set; }
        public DateTime PeriodDate { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// Matches the EDPCategory and CategoryGroups values: 1000 for Declaration, 2001 for the
        /// Declarations group.
        /// </summary>
        public int CategoryId { get; set; }
        /// <summary>
        /// Both declaration fields are nullable, so an entry may have no declaration.
        /// </summary>
        public int? DeclarationId { get; set; }
        public int? DeclarationField { get; set; }
        public int StatusId { get; set; }
        public string Account { get; set; }
        public string Description { get; set; }
        public short YearId { get; set; }
        public int? DocumentId { get; set; }
        public int? IdForSettlement { get; set; }
        public DateTime? OperationDate { get; set; }
        public DateTime? CreationDate { get; set; }
        public string DocumentNumber { get; set; }
        public int? UserId { get; set; }
        public int? SettlementId { get; set; }
        public DateTime? DocumentDate { get; set; }
        public int? ContractorId { get; set; }
        public string ContractorName { get; set; }
        public string ContractorNIP { get; set; }
        public DateTime? DeadlinePaymentDate { get; set; }
        public DateTime? DateOfSettlementOrDisposal { get; set; }
        /// <summary>
        /// Nullable, so it holds three states: settled after the year, not, or unknown.
        /// </summary>
        public bool? SettledAfterAccYear { get; set; }
        public string AttrJpkV7Doc { get; set; }
        /// <summary>
        /// Nullable, unlike Amount, so an entry may carry no automatic amount.
        /// </summary>
        public decimal? AutomaticallyCalculatedAmount { get; set; }
    }
}
