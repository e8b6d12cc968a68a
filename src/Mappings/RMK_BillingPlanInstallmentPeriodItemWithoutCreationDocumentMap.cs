/*
 * Maps billing plan installment items that have no creating document to
 * FK.RMK_RozliczeniaMiedzyokrBezDokumentu. It uses the same date and text column settings as the
 * item map, but it keeps the BillingPlan* properties as required columns and ignores the four
 * creating-document members instead.
 */
using System.Data.Entity.ModelConfiguration;
using System.Transactions;
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;

namespace PrilaDex.FK.Api.DAL.Mappings
{    
    internal class RMK_BillingPlanInstallmentPeriodItemWithoutCreationDocumentMap : EntityTypeConfiguration<RMK_BillingPlanInstallmentPeriodItemWithoutCreationDocumentDbo>
    {
        public RMK_BillingPlanInstallmentPeriodItemWithoutCreationDocumentMap()
        {
            ToTable("RMK_RozliczeniaMiedzyokrBezDokumentu", "FK");
            HasKey(x => x.id);
            Property(x => x.data).HasColumnType("smalldatetime");
            Property(x => x.tresc).HasMaxLength(256).IsUnicode(false);
            Property(x => x.uwagi).HasMaxLength(255).IsUnicode(false);
            // IsRequired makes these columns non-nullable, and Entity Framework validation rejects
            // a null description before saving.
            Property(x => x.BillingPlanCost).IsRequired();
            Property(x => x.BillingPlanDate).IsRequired();
            Property(x => x.BillingPlanDescription).IsRequired().HasMaxLength(255).IsUnicode(false);
            Ignore(x => x.dokTworzId);
            Ignore(x => x.dokTworzRokId);
            Ignore(x => x.zapisTworzIdDlaRozliczen);
            Ignore(x => x.dokTworzBufor);
        }

    }
}
