/*
 * The record that created a plan's cost, made only through New; on top of the base record it holds
 * just the flag that tells an empty creation document from a real one.
 */
using System;

namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    /// <summary>
    /// The record that created the plan's cost, or an empty one (keys 0) for a plan without a
    /// creation document.
    /// </summary>
    public class BillingPlanCreationDocument : BillingPlanDocument
    {
        private BillingPlanCreationDocument(int parentDocumentId, int documentRecordId, short documentYearId, Money cost,
            DocumentSide documentSide, DocumentAccount documentAccount, DateTime monthAndYear, string description, bool isEmptyCreationDocument)
            : base(parentDocumentId, documentRecordId, documentYearId, cost, documentSide, documentAccount, monthAndYear, description)
        {
            // Stored as given: nothing here ties the flag to zero keys, so the caller must set the
            // two consistently.
            IsEmptyCreationDocument = isEmptyCreationDocument;
        }

        public bool IsEmptyCreationDocument { get; }

        /// <summary>
        /// As with corrections, the month must be given even though the base allows none.
        /// </summary>
        public static BillingPlanCreationDocument New(int parentDocumentId, int documentRecordId, short documentYearId, Money cost,
            DocumentSide documentSide, DocumentAccount documentAccount, DateTime monthAndYear, string description, bool isEmptyCreationDocument)
        {
            return new BillingPlanCreationDocument(parentDocumentId, documentRecordId, documentYearId, cost, documentSide, documentAccount,
                monthAndYear, description, isEmptyCreationDocument);
        }
    }
}
