/*
 * Carries one billing plan creation document row on top of the inherited year and six-segment
 * account fields; amount, side and both ids are non-nullable, so each row must supply them.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public class BillingPlanCreationDocDbo : BillingPlanCreationDocBase
    {
        public int Id { get; set; }

        public DateTime? DocumentDate { get; set; }

        public string DocumentName { get; set; }

        public string FullEvidenceNumber { get; set; }

        public double Amount { get; set; }

        public short DocumentSite { get; set; }

        public string DocumentDescription { get; set; }

        public int DocumentId { get; set; }

        public int RecordId { get; set; }
    }
}
