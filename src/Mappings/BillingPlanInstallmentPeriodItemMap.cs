/*
 * Maps the billing plan installment period item to FK.rozliczeniaMiedzyokr for Entity Framework,
 * setting storage types for the date and text columns and keeping the four BillingPlan* properties
 * out of the table.
 */
using System.Data.Entity.ModelConfiguration;
using System.Transactions;
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;
using PrilaDex.FK.Api.DAL.Repositories.Dbos;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    internal class BillingPlanInstallmentPeriodItemMap : EntityTypeConfiguration<BillingPlanInstallmentPeriodItemDbo>
    {
        public BillingPlanInstallmentPeriodItemMap()
        {
            ToTable("rozliczeniaMiedzyokr", "FK");
            HasKey(x => x.id);
            Property(x => x.data).HasColumnType("smalldatetime");
            Property(x => x.tresc).HasMaxLength(256).IsUnicode(false);
            Property(x => x.uwagi).HasMaxLength(255).IsUnicode(false);
            // Ignored members are neither read from nor written to this table, so they stay at
            // their defaults on loaded entities.
            Ignore(x => x.BillingPlanId);
            Ignore(x => x.BillingPlanCost);
            Ignore(x => x.BillingPlanDate);
            Ignore(x => x.BillingPlanDescription);
        }

    }
}
