using System;
using PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel;

namespace PrilaDex.FK.Api.BusinessLayer.Entities.RMK
{
    /// <summary>
    /// A node of the tree of records that can create a billing plan: an account (number, name,
    /// parent number) or, under it, a record of a document.
    /// </summary>
    public class DocumentRecord
    {
        public string AccountFullNumber { get; set; }
        public string AccountNumber { get; set; }
        public string ParentAccountNumber { get; set; }
        public string AccountName { get; set; }
        public string RecordDescription { get; set; }
        public int DocumentId { get; set; }
        public int RecordId { get; set; }
        public short DocumentYearId { get; set; }
        public decimal Amount { get; set; }
        public DocumentSide Side { get; set; }
        public string EvidenceNumber { get; set; }
        public DateTime? DocumentDate { get; set; }
        public string DocumentNumber { get; set; }
        public int Id { get; set; }
        public string FormattedAccount { get; set; }
    }
}
