using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Klasa mapująca typ <see cref="BillingPlanCreationDocDbo"/> bazy danych
    /// </summary>
    internal class BillingPlanCreationDocMap : EntityTypeConfiguration<BillingPlanCreationDocDbo>
    {
        /// <summary>
        /// Konstruktor inicjalizujący obiekt typu <see cref="BillingPlanCreationDocMap"/>
        /// </summary>
        internal BillingPlanCreationDocMap()
        {
            // No table is named here, so EF derives the table name from conventions. Id alone
            // identifies a row.
            HasKey(c => c.Id);
        }
    }
}
