/*
 * Maps billing plan preview installments to FK.RMK_BillingPlanPreviewInstallments with Id as the
 * key, and Entity Framework conventions supply every column name.
 */
namespace PrilaDex.FK.Api.DAL.Mappings
{
    using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;
    using System.Data.Entity.ModelConfiguration;

    internal class RMK_BillingPlanPreviewInstallmentMap : EntityTypeConfiguration<RMK_BillingPlanPreviewInstallmentDbo> {

        internal RMK_BillingPlanPreviewInstallmentMap() {
            ToTable("RMK_BillingPlanPreviewInstallments", "FK");
            HasKey(c => c.Id);
        }
    }
}
