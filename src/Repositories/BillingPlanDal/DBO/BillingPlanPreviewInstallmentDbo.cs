/*
 * Defines an abstract installment preview base with date, optional cost, side, flags and an
 * optional billing document id and year. One subclass adds an int Id. Because the base is
 * abstract, only these concrete subclasses can be created.
 */
using System;
using PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel;

namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public abstract class BillingPlanPreviewInstallmentBase
    {
        public DateTime Date { get; set; }

        public double? Cost { get; set; }

        public DocumentSideEnum Side { get; set; }

        public bool IsBilled { get; set; }

        public bool IsCorrection { get; set; }

        public int? BillingDocumentId { get; set; }

        public short? BillingDocumentYearId { get; set; }
    }

    /// <summary>
    /// Concrete variant keyed by an int Id; the sibling variant uses a Guid BillingPlanId instead.
    /// </summary>
    public class RMK_BillingPlanPreviewInstallmentDbo : BillingPlanPreviewInstallmentBase
    {
        public int Id { get; set; }
    }
}
