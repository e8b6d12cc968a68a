using System;

namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    /// <summary>
    /// A document record of a plan (the creation record or a correction): its document, year and
    /// record id for settlements, amount, side, account, month and description.
    /// </summary>
    public abstract class BillingPlanDocument
    {
        protected BillingPlanDocument(int parentDocumentId, int documentRecordId, short documentYearId, Money cost,
            DocumentSide documentSide, DocumentAccount documentAccount, DateTime? monthAndYear, string description)
        {
            ParentDocumentId = parentDocumentId;
            DocumentRecordId = documentRecordId;
            DocumentYearId = documentYearId;
            Cost = cost;
            DocumentSide = documentSide;
            DocumentAccount = documentAccount;
            MonthAndYear = monthAndYear;
            Description = description;
        }

        public int ParentDocumentId { get; }

        public int DocumentRecordId { get; }

        public short DocumentYearId { get; }

        public Money Cost { get; }

        public DocumentSide DocumentSide { get; }

        public DocumentAccount DocumentAccount { get; }

        public DateTime? MonthAndYear { get; }

        public string Description { get; }
    }
}
