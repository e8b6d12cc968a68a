/*
 * Sets Id as the key of the preview for plans without a creating document, and Entity Framework
 * conventions supply the table and columns.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    internal class RMK_BillingPlanPreviewWithoutCreationDocMap : EntityTypeConfiguration<BillingPlanPreviewWithoutCreationDocDbo> {
        internal RMK_BillingPlanPreviewWithoutCreationDocMap() {
            HasKey(c=>c.Id);
        }
    }
}
