/*
 * Maps preview installments of plans without a creating document to their FK table.
 */
namespace PrilaDex.FK.Api.DAL.Mappings
{
    using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;
    using System.Data.Entity.ModelConfiguration;
    using System.Transactions;

    internal class RMK_BillingPlanPreviewInstallmentWithoutCreationDocMap : 
            EntityTypeConfiguration<RMK_BillingPlanPreviewInstallmentWithoutCreationDocDbo>
        {
            internal RMK_BillingPlanPreviewInstallmentWithoutCreationDocMap()
            {
                ToTable("RMK_BillingPlanPreviewInstallmentsWithoutCreationDoc", "FK");

                // Rows are identified by plan and date together, so a context can track only one
                // installment for each plan and date.
                HasKey(c => new { c.BillingPlanId, c.Date});
            }
        }
}
