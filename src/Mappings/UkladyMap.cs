/*
 * Maps the Uklady entity onto table FK.Uklady for Entity Framework 6. The constructor passes
 * itself to ConfigureEntity, so each call there configures this instance.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.DAL.Entities;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    internal class UkladyMap : EntityTypeConfiguration<Uklady>
    {
        public UkladyMap()
        {
            ConfigureEntity(this);
        }
        private void ConfigureEntity(EntityTypeConfiguration<Uklady> entity)
        {
            // Composite key: a row is identified by the pair, so the same id value may repeat
            // under different rokId values.
            entity.HasKey(e => new { e.rokId, e.id });
            entity.ToTable("Uklady", "FK");
            entity
                .Property(e => e.rokId);
            entity
                .Property(e => e.id);
            entity
                .Property(e => e.nazwa)
                .HasMaxLength(100)
                .IsUnicode(false);
            entity
                .Property(e => e.typ);
            entity
                .Property(e => e.dwustronny);
            entity
                .Property(e => e.jednostka);
        }
    }
}
