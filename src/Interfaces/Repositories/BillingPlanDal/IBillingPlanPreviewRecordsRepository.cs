using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Model;
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;

namespace PrilaDex.FK.Api.Interfaces.Repositories.BillingPlanDal
{
    /// <summary>
    /// The billing plans preview of a range of months, as a tree of accounts.
    /// </summary>
    public interface IBillingPlanPreviewRecordsRepository
    {
        IEnumerable<BillingPlanRecord> ReadAllFor(IEnumerable<DateTime> months);

        IEnumerable<BillingPlanPreviewDocDbo> GetBillingPlanPreviewDocDbo(DateTime startDate, DateTime endDate);
    }
}
