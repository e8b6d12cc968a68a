/*
 * Maps ZnacznikiKontaExt onto table FK.ZnacznikiKontExt. The constructor passes itself to
 * ConfigureEntity, which sets the key and column facets.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.DAL.Entities;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    internal class ZnacznikiKontaExtMap : EntityTypeConfiguration<ZnacznikiKontaExt>
    {
        public ZnacznikiKontaExtMap()
        {
            ConfigureEntity(this);
        }
        private void ConfigureEntity(EntityTypeConfiguration<ZnacznikiKontaExt> entity)
        {
            // The key is rokId plus konto; kontoId is mapped but not part of it, so EF treats rows
            // with the same rokId and konto as one entity regardless of kontoId.
            entity.HasKey(e => new { e.rokId, e.konto });
            entity.ToTable("ZnacznikiKontExt", "FK");
            entity
                .Property(e => e.rokId);
            entity
                .Property(e => e.kontoId);
            entity
                .Property(e => e.konto);
            entity
                .Property(e => e.znacznikJpk1)
                .HasMaxLength(40)
                .IsUnicode(false);
            entity
                .Property(e => e.znacznikJpk2)
                .HasMaxLength(40)
                .IsUnicode(false);
        }
    }
}
