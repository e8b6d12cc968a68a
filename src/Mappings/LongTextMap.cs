/*
 * Maps the LongText business entity onto table AMText in schema FK for Entity Framework, giving
 * each property an explicit column name; rows are identified by id together with year id.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Mapowanie dla <see cref="LongText"/>
    /// </summary>
    public class LongTextMap : EntityTypeConfiguration<LongText>
    {
        /// <summary>
        /// Konstruktor z mapowaniami dla klasy <see cref="LongText"/>
        /// </summary>
        public LongTextMap()
        {
            ToTable("AMText", "FK");

            // The key is the pair, so the same Id may appear once per YearId.
            HasKey(x => new { x.Id, x.YearId });

            Property(x => x.Id).HasColumnName("id");
            Property(x => x.YearId).HasColumnName("rokId");
            Property(x => x.Type).HasColumnName("typ");
            Property(x => x.IdExt).HasColumnName("idExt");
            Property(x => x.FieldNumber).HasColumnName("pole");
            Property(x => x.Text).HasColumnName("dane");
        }
    }
}
