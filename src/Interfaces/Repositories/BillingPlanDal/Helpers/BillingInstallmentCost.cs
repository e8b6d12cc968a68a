using System;

namespace PrilaDex.FK.Api.Interfaces.Repositories.BillingPlanDal.Helpers
{
    /// <summary>
    /// An instalment in a month column of the billing plans preview.
    /// </summary>
    public class BillingInstallmentCost
    {
        public decimal Cost { get; set; }
        public bool IsBilled { get; set; }
        public int? BillingDocumentId { get; set; }
        public int? BillingDocumentYearId { get; set; }
        public DateTime Month { get; set; }
    }
}
