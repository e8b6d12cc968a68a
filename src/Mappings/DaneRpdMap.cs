/*
 * Configures how Entity Framework maps the DaneRPD entity to the FK.DaneRPD table. The constructor
 * passes itself to ConfigureEntity, which sets the key and the length limits.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public class DaneRpdMap : EntityTypeConfiguration<DaneRPD>
    {
        public DaneRpdMap()
        {
            ConfigureEntity(this);
        }

        private void ConfigureEntity(EntityTypeConfiguration<DaneRPD> entity)
        {
            // mapping

            entity.HasKey(e => new { e.id });

            entity.ToTable("DaneRPD", "FK");

            // Property calls with no further setting keep the convention mapping. Only symbol (10)
            // and notatka (768) get a maximum length, which applies to both the column and
            // validation.
            entity.Property(e => e.rokId);

            entity.Property(e => e.symbol).HasMaxLength(10);

            entity.Property(e => e.waznaNotatka);

            entity.Property(e => e.kwotaKorekty);

            entity.Property(e => e.kwotaObliczona);

            entity.Property(e => e.notatka).HasMaxLength(768);
        }
    }
}
