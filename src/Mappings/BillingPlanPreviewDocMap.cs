/*
 * Sets only the Id key for the billing plan preview document; Entity Framework conventions supply
 * the table and column names.
 */
namespace PrilaDex.FK.Api.DAL.Mappings
{
    using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;
    using System.Data.Entity.ModelConfiguration;

    internal class BillingPlanPreviewDocMap : EntityTypeConfiguration<BillingPlanPreviewDocDbo> {
        internal BillingPlanPreviewDocMap() {
            HasKey(c => c.Id);
        }
    }
}
