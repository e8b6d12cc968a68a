/*
 * Describes an additional account entry for an installment period: a month-and-year date, optional
 * plan and dokTworz references, and separate due and have costs with their account strings.
 * DivisionSide is nullable, so a row may have no side. The account type enum is not nullable.
 */
using System;
using PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel;

namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public class RMK_BillingPlanInstallmentAdditionalAccountDbo
    {
        public int Id { get; set; }

        public DateTime PeriodMonthAndYear { get; set; }

        public Guid? BillingPlanId { get; set; }

        public int? dokTworzId { get; set; }

        public short? dokTworzRokId { get; set; }

        public int? zapisTworzIdDlaRozliczen { get; set; }

        public double DueCost { get; set; }

        public string DueAccount { get; set; }

        public double HaveCost { get; set; }

        public string HavAccount { get; set; }

        /// <summary>
        /// Nullable, unlike Side in the preview types, so null means no side is set.
        /// </summary>
        public DocumentSideEnum? DivisionSide { get; set; }

        public InstallmentAdditionalAccountType InstallmentAdditionalAccountType { get; set; }

        public string Description { get; set; }
    }
}
