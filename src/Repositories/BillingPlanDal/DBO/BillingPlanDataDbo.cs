/*
 * Holds an amount, a text and a date; all three are set independently, and Date is non-nullable.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public class BillingPlanDataDbo
    {
        public double Amount { get; set; }
        public string Description { get; set; }
        public DateTime Date { get; set; }
    }
}
