/*
 * Maps RMK_BillingPlanInstallmentAdditionalAccountDbo to table
 * RMK_BillingPlanInstallmentAdditionalAccounts in schema FK, keyed by Id, with PeriodMonthAndYear
 * required.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public class RMK_BillingPlanInstallmentAdditionalAccountDbosMap: EntityTypeConfiguration<RMK_BillingPlanInstallmentAdditionalAccountDbo>
    {
        public RMK_BillingPlanInstallmentAdditionalAccountDbosMap()
        {
            //Table name
            ToTable("RMK_BillingPlanInstallmentAdditionalAccounts", "FK");

            // Primary Key
            HasKey(x => x.Id);

            Property(x => x.PeriodMonthAndYear).IsRequired();
            // Description is never read from or written to the table.
            Ignore(p => p.Description);
        }
    }
}
