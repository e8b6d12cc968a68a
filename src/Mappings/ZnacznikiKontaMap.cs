/*
 * Maps the ZnacznikiKonta entity onto table FK.ZnacznikiKont for Entity Framework 6 code-first.
 * The constructor passes itself to ConfigureEntity, which sets a composite key, the table name and
 * column limits.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    internal class ZnacznikiKontaMap : EntityTypeConfiguration<ZnacznikiKonta>
    {
        public ZnacznikiKontaMap()
        {
            ConfigureEntity(this);
        }

        void ConfigureEntity(EntityTypeConfiguration<ZnacznikiKonta> entity)
        {
            // With this key a row is unique per year and account, and kontoId is mapped but plays
            // no part in identity.
            entity.HasKey(e => new { e.rokId, e.konto });

            entity.ToTable("ZnacznikiKont", "FK");

            entity.Property(e => e.rokId);

            entity.Property(e => e.kontoId);

            entity.Property(e => e.konto);

            // IsUnicode(false) with length 40 maps to varchar(40), and the same holds for all
            // three marker columns.
            entity.Property(e => e.znacznikJpk1)
                .HasMaxLength(40)
                .IsUnicode(false);

            entity.Property(e => e.znacznikJpk2)
                .HasMaxLength(40)
                .IsUnicode(false);

            entity.Property(e => e.znacznikJpkPd)
                .HasMaxLength(40)
                .IsUnicode(false);

            // Left Unicode by default, so notes are stored as nvarchar(768).
            entity.Property(e => e.notatka)
                .HasMaxLength(768);
        }
    }
}
