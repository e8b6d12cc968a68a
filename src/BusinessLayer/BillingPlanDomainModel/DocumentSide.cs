namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    /// <summary>
    /// The side of a document record.
    /// </summary>
    public class DocumentSide
    {
        public DocumentSide(DocumentSideEnum documentSideValue)
        {
            DocumentSideValue = documentSideValue;
        }

        public DocumentSideEnum DocumentSideValue { get; }
    }
}
