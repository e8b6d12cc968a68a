/*
 * Maps CechyZapisu, the features of an accounting record, onto the cechy_zap table in the FK
 * schema. A row is identified by year, kind, type and parent record together. RokId, Rodzaj and
 * Typ also point to its TypCechy definition.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Konfiguracja odwzorowania obiektu mapującego cechy zapisu księgowego do tabeli cechy_zap
    /// </summary>
    public class CechyZapisuMap : EntityTypeConfiguration<CechyZapisu>
    {
        public CechyZapisuMap()
        {
            this.ToTable("cechy_zap", "FK");
            this.HasKey(c => new { c.RokId, c.Rodzaj, c.Typ, c.Ojciec });
            this.Property(c => c.RokId).HasColumnName("rokId").IsRequired();
            this.Property(c => c.Rodzaj).HasColumnName("rodzaj").IsRequired();
            this.Property(c => c.Typ).HasColumnName("typ").IsRequired();
            this.Property(c => c.Ojciec).HasColumnName("ojciec").IsRequired();
            this.Property(c => c.Wartosc).HasColumnName("wartosc").IsRequired();
            // The foreign key members are listed in the same order as TypCechy's key, because EF
            // pairs them by position.
            this.HasRequired(c => c.TypCechy).WithMany().HasForeignKey(c => new { c.RokId, c.Rodzaj, c.Typ });
        }
    }
}
