/*
 * Configures PolaDekl for Entity Framework: table POLADEKL in schema FK, a composite key of ID and
 * Idx, a required link to its parent Dekl through IdDekl, and the listed scalar properties marked
 * required.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Klasa obsługująca encję PolaDeklMap
    /// </summary>
    internal class PolaDeklMap : EntityTypeConfiguration<PolaDekl>
    {
        /// <summary>
        /// Konstruktor tworzący i inicjalizujący obiekt klasy PolaDeklMap
        /// </summary>
        internal PolaDeklMap()
        {
            ToTable("POLADEKL", "FK");
            // Rows are unique per ID and Idx pair, so one ID can appear with several Idx values.
            HasKey(r => new { r.ID, r.Idx });

            // Each row must point at an existing Dekl via IdDekl, and the Dekl side reaches these
            // rows through its PolaDekls collection.
            HasRequired(q => q.Dekl).WithMany(q => q.PolaDekls).HasForeignKey(q => q.IdDekl);

            // Properties
            Property(x => x.ID)
                .IsRequired();

            Property(x => x.IdDekl)
                .IsRequired();

            Property(x => x.NrPola)
                .IsRequired();

            Property(x => x.WidoczneUI)
                .IsRequired();

            Property(x => x.PoleDekl)
                .IsRequired();

            Property(x => x.Typ)
                .IsRequired();

            Property(x => x.Atrybut)
                .IsRequired();

            Property(x => x.Rozmiar)
                .IsRequired();

            Property(x => x.Idx)
                .IsRequired();
        }
    }
}
