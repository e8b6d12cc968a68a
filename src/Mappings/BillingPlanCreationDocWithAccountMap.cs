using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Klasa mapująca typ <see cref="BillingPlanCreationDocWithAccountDbo"/> bazy danych
    /// </summary>
    internal class BillingPlanCreationDocWithAccountMap : EntityTypeConfiguration<BillingPlanCreationDocWithAccountDbo>
    {
        /// <summary>
        /// Konstruktor inicjalizujący obiekt typu <see cref="BillingPlanCreationDocWithAccountMap"/>
        /// </summary>
        internal BillingPlanCreationDocWithAccountMap()
        {
            // A document can appear once per account. The key therefore combines Id with the
            // synthetic account and all five analytic levels, so rows for the same document are
            // not merged.
            HasKey(x => new
            {
                x.Id,
                x.Synt,
                x.Lvl1,
                x.Lvl2,
                x.Lvl3,
                x.Lvl4,
                x.Lvl5
            });
        }
    }
}
