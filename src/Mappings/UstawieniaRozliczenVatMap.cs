/*
 * Maps UstawieniaRozliczenVat to the FK.Metody table with lower-case columns rodzaj, data and typ,
 * all three required.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public class UstawieniaRozliczenVatMap : EntityTypeConfiguration<UstawieniaRozliczenVat>
    {
        public UstawieniaRozliczenVatMap()
        {
            ToTable("Metody", "FK");

            // Keyed by Rodzaj plus Data, so one Rodzaj can hold several rows, one per date.
            HasKey(t => new
            {
                t.Rodzaj,
                t.Data
            });

            Property(t => t.Rodzaj)
                .HasColumnName("rodzaj")
                .IsRequired();

            Property(t => t.Data)
                .HasColumnName("data")
                .IsRequired();

            Property(t => t.Typ)
                .HasColumnName("typ")
                .IsRequired();
        }
    }
}
