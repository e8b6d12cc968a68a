/*
 * Maps DefinicjeRejestrowVat onto table FK.defRej, naming each column explicitly in lower camel
 * case and fixing nullability per property. Required properties get NOT NULL columns, and EF's
 * save-time validation rejects null for them. The optional ones, OkresWarunkowy, OkresPodst and
 * KodKraju, map to nullable columns.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public class VatRegisterDefinitionMap : EntityTypeConfiguration<DefinicjeRejestrowVat>
    {
        public VatRegisterDefinitionMap()
        {
            ToTable("defRej", "FK");

            // Id alone identifies a definition, so the change tracker treats two instances with
            // equal Id as the same row.
            HasKey(d => d.Id);

            Property(d => d.Id)
                .HasColumnName("id")
                .IsRequired();

            Property(e => e.RNazwa)
                .HasColumnName("rNazwa")
                .IsRequired();

            Property(d => d.RZs)
                .HasColumnName("rZs")
                .IsRequired();

            Property(d => d.RFr)
                .HasColumnName("rFr")
                .IsRequired();

            Property(d => d.SrTrwale)
                .HasColumnName("srTrwale")
                .IsRequired();

            Property(d => d.Zablok)
                .HasColumnName("zablok")
                .IsRequired();

            Property(d => d.DefAbc)
                .HasColumnName("defAbc")
                .IsRequired();

            Property(d => d.DefStawka)
                .HasColumnName("defStawka")
                .IsRequired();

            Property(e => e.Warunkowy)
                .HasColumnName("warunkowy")
                .IsRequired();

            // Optional: the column allows null, so the entity type must be able to hold null here.
            Property(d => d.OkresWarunkowy)
                .HasColumnName("okresWarunkowy")
                .IsOptional();

            Property(d => d.OkresPodst)
                .HasColumnName("okresPodst")
                .IsOptional();

            Property(d => d.Wykazuj)
                .HasColumnName("wykazuj")
                .IsRequired();

            Property(d => d.Flagi)
                .HasColumnName("flagi")
                .IsRequired();

            Property(d => d.KodKraju)
                .HasColumnName("kodKraju")
                .IsOptional();
        }
    }
}
