/*
 * Configures how Entity Framework maps Dokumenty rows to the FK.dokumenty table, keyed on Id
 * together with RokId. It sets character limits on the text columns. It also links each document
 * to its RejestryVat rows and its Zapisy rows through two-part foreign keys that carry both the
 * document number and the year.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Klasa odwzorowania do Entity Framework
    /// </summary>
    internal class DocumentsMap : EntityTypeConfiguration<Dokumenty>
    {
        /// <summary>
        /// Konstruktor odwzorowania do Entity Framework
        /// </summary>
        public DocumentsMap()
        {
            ToTable("dokumenty", "FK");

            // Composite Key
            HasKey(r => new { r.Id, r.RokId });

            // Properties
            Property(x => x.Id).IsRequired();

            Property(p => p.Skrot).HasMaxLength(4);
            Property(p => p.Waluta).HasMaxLength(3);
            Property(p => p.Nazwa).HasMaxLength(256);
            Property(p => p.Tresc).HasMaxLength(256);
            Property(p => p.NazwaKor).HasMaxLength(256);
            Property(p => p.Sygnatura).HasMaxLength(40);
            Property(p => p.Nip).HasMaxLength(20);
            Property(p => p.Znacznik).HasMaxLength(3);
            Property(p => p.AtrJpkV7).HasMaxLength(256);
            Property(p => p.NumerKsef).HasMaxLength(36);
            Property(p => p.Pochodzenie).HasMaxLength(100);
            Property(p => p.ZrodloOpis).HasMaxLength(1);
            Property(p => p.BuforOpis).HasMaxLength(7);

            // Relationships
            HasMany(d => d.RejestryVat)
                .WithRequired()
                .HasForeignKey(r => new { r.DId, r.RokDok });

            // As with RejestryVat, the foreign key parts are matched to the key by position, so
            // Dokument pairs with Id and RokId with RokId; reordering either list breaks the
            // relationship.
            HasMany(d => d.Zapisy)
                .WithRequired()
                .HasForeignKey(z => new { z.Dokument, z.RokId });
        }
    }
}
