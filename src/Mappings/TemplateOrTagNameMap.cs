/*
 * Maps NazwaWzorcaLubZnacznika onto the AMXTFK table in the FK schema, keyed by Id alone. Every
 * column is required. Nazwa is limited to 99 characters, which EF validation checks before saving.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Nazwa wzorca lub nazwa znacznika
    /// </summary>
    public class TemplateOrTagNameMap : EntityTypeConfiguration<NazwaWzorcaLubZnacznika>
    {
        public TemplateOrTagNameMap()
        {
            // definiowanie tabeli
            this.ToTable("AMXTFK", "FK");
            this.HasKey(z => z.Id);

            this.Property(z => z.Id).HasColumnName("id").IsRequired();
            this.Property(z => z.RokId).HasColumnName("rokId").IsRequired();
            this.Property(z => z.Super).HasColumnName("super").IsRequired();
            this.Property(z => z.Nazwa).HasColumnName("nazwa").IsRequired().HasMaxLength(99);
        }
    }
}
