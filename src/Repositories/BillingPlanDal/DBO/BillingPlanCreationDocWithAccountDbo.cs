/*
 * Holds the same shape as the creation document row, but amount, side, document id and record id
 * are nullable, so rows where those columns are null can still be filled without a conversion
 * error.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public class BillingPlanCreationDocWithAccountDbo : BillingPlanCreationDocBase
    {
        public int Id { get; set; }

        public DateTime? DocumentDate { get; set; }

        public string DocumentName { get; set; }

        public string FullEvidenceNumber { get; set; }

        public double? Amount { get; set; }

        public short? DocumentSite { get; set; }

        public string DocumentDescription { get; set; }

        public int? DocumentId { get; set; }

        public int? RecordId { get; set; }
    }
}
