/*
 * Preview document row keyed by a Guid Id rather than an int, with a free-text Description.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public class BillingPlanPreviewWithoutCreationDocDbo : BillingPlanPreviewDocBase
    {
        public Guid Id { get; set; }

        public string Description { get; set; }
    }
}
