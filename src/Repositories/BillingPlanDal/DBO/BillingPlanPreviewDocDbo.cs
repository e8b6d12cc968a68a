/*
 * Adds the document's int id, evidence strings, description and the non-nullable dokTworz id, year
 * and record fields to the preview document base.
 */
namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public class BillingPlanPreviewDocDbo : BillingPlanPreviewDocBase
    {
        public int Id { get; set; }

        public string Evidence { get; set; }

        public string DocShortcut { get; set; }

        public string FullEvidenceNumber { get; set; }

        public int dokTworzId { get; set; }

        public short dokTworzRokId { get; set; }

        public int zapisTworzIdDlaRozliczen { get; set; }

        public string DucumentName { get; set; }

        public string DocumentDescription { get; set; }
    }
}
