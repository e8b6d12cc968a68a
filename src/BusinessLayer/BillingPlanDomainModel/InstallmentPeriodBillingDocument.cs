namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    /// <summary>
    /// The document that billed a month (document, year and record id for settlements), or an
    /// empty one while the month is not billed.
    /// </summary>
    public class InstallmentPeriodBillingDocument
    {
        private InstallmentPeriodBillingDocument(bool exists, int documentId, int documentRecordId, short documentYearId)
        {
            Exists = exists;
            DocumentId = documentId;
            DocumentRecordId = documentRecordId;
            DocumentYearId = documentYearId;
        }

        public bool Exists { get; }

        public int DocumentId { get; }

        public int DocumentRecordId { get; }

        public short DocumentYearId { get; }

        public static InstallmentPeriodBillingDocument OfValues(int documentId, int documentRecordId, short documentYearId)
        {
            return new InstallmentPeriodBillingDocument(true, documentId, documentRecordId, documentYearId);
        }

        public static InstallmentPeriodBillingDocument CreateEmpty()
        {
            return new InstallmentPeriodBillingDocument(false, 0, 0, 0);
        }
    }
}
