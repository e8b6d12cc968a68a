/*
 * Maps CechyDokumentu to FK.cechy_dok with lowercase column names, all of them required.
 */
using PrilaDex.FK.Api.DAL.Entities;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public class DocumentFeaturesMap : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<CechyDokumentu>
    {
        public DocumentFeaturesMap()
        {
            this.ToTable("cechy_dok", "FK");
            // The key has four parts in this order, so Find takes values as (rokId, rodzaj, typ,
            // ojciec). Two rows that match in all four count as one entity.
            this.HasKey(r => new { r.RokId, r.Rodzaj, r.Typ, r.Ojciec });
            this.Property(p => p.RokId).HasColumnName("rokId").IsRequired();

            this.Property(p => p.Rodzaj).HasColumnName("rodzaj").IsRequired();

            this.Property(p => p.Typ).HasColumnName("typ").IsRequired();

            this.Property(p => p.Ojciec).HasColumnName("ojciec").IsRequired();

            this.Property(p => p.Wartosc).HasColumnName("wartosc").IsRequired();
        }
    }
}
