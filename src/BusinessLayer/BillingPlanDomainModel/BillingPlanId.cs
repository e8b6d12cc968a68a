using System;

namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    /// <summary>
    /// Identifies a billing plan: by its creation record (document, year and record id for
    /// settlements) or, for a plan without a creation document, by its Guid.
    /// </summary>
    public class BillingPlanId
    {
        private BillingPlanId(Guid id, int parentDocumentId, int recordDocumentId, short parentDocumentYearId, bool isBillingPlanWithEmptyCreationDocument)
        {
            Id = id;
            ParentDocumentId = parentDocumentId;
            RecordDocumentId = recordDocumentId;
            ParentDocumentYearId = parentDocumentYearId;
            IsBillingPlanWithEmptyCreationDocument = isBillingPlanWithEmptyCreationDocument;
        }

        public Guid Id { get; }

        public int ParentDocumentId { get; }

        public int RecordDocumentId { get; }

        public short ParentDocumentYearId { get; }

        public bool IsBillingPlanWithEmptyCreationDocument { get; }

        public static BillingPlanId ForBillingPlanWithCreationDocumentOfValue(int parentDocumentId, int recordDocumentId, short parentDocumentYearId)
        {
            return new BillingPlanId(Guid.Empty, parentDocumentId, recordDocumentId, parentDocumentYearId, false);
        }

        public static BillingPlanId ForBillingPlanWithEmptyCreationDocumentOfValueId(Guid id)
        {
            return new BillingPlanId(id, 0, 0, 0, true);
        }
    }
}
