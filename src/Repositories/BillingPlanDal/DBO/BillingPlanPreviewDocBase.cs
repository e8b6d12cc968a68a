/*
 * Preview row for a billing plan document on top of the account tree fields. It holds the amount,
 * a nullable billed flag, nullable correction and BO amounts, the side and status enums, and three
 * optional dates. The nullable members accept null columns; the side and status enums are not
 * nullable.
 */
using System;
using PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public class BillingPlanPreviewDocBase : BillingPlanTreeDocBase
    {
        public double Amount { get; set; }

        public bool? IsBilled { get; set; }

        public double? CorrectionCost { get; set; }

        public double? DueBO { get; set; }

        public double? HaveBO { get; set; }

        public DocumentSideEnum Side { get; set; }

        public DateTime? DocumentDate { get; set; }

        public DateTime? IncomeDate { get; set; }

        public DateTime? PeriodDate { get; set; }

        public FkDokStatus State { get; set; }

        public byte DimensioningStatus { get; set; }
    }
}
