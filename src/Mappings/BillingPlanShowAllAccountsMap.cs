/*
 * Registers a billing-plan query result type with Entity Framework, using Allow as its key and
 * leaving the table and column names to convention.
 */
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    internal class BillingPlanShowAllAccountsMap : EntityTypeConfiguration<BillingPlanCreationShowAllAccountsDbo>
    {
        internal BillingPlanShowAllAccountsMap()
        {
            HasKey(c => c.Allow);
        }
    }
}
