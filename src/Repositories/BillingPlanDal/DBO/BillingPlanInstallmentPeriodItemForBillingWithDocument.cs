/*
 * Extends the billing item with the numeric, non-nullable dokTworz id, year, record and buffer
 * fields that the base leaves out.
 */
namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    public class BillingPlanInstallmentPeriodItemForBillingWithDocument : BillingPlanInstallmentPeriodItemForBillingBase
    {
        public int dokTworzId { get; set; }

        public short dokTworzRokId { get; set; }

        public int zapisTworzIdDlaRozliczen { get; set; }

        public byte dokTworzBufor { get; set; }
    }
}
