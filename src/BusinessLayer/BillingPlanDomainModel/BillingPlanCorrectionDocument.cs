/*
 * A correction record of a plan; it adds no state to BillingPlanDocument, and New is its only way
 * in, passing every value through unchanged.
 */
using System;

namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    /// <summary>
    /// A record that corrects the plan's cost in a month.
    /// </summary>
    public class BillingPlanCorrectionDocument : BillingPlanDocument
    {
        /// <summary>
        /// Private, so callers must go through New.
        /// </summary>
        private BillingPlanCorrectionDocument(int parentDocumentId, int documentRecordId, short documentYearId, Money cost,
            DocumentSide documentSide, DocumentAccount documentAccount, DateTime monthAndYear, string description)
            : base(parentDocumentId, documentRecordId, documentYearId, cost, documentSide, documentAccount, monthAndYear, description)
        {
        }

        /// <summary>
        /// The month is a required DateTime here, although the base keeps it as DateTime? and would
        /// accept null.
        /// </summary>
        public static BillingPlanCorrectionDocument New(int parentDocumentId, int documentRecordId, short documentYearId, Money cost,
            DocumentSide documentSide, DocumentAccount documentAccount, DateTime monthAndYear, string description)
        {
            return new BillingPlanCorrectionDocument(parentDocumentId, documentRecordId, documentYearId, cost, documentSide, documentAccount,
                monthAndYear, description);
        }
    }
}
