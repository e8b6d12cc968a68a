using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Klasa obsługująca encję PolaZesMap
    /// </summary>
    internal class PolaZesMap : EntityTypeConfiguration<PolaZes>
    {
        /// <summary>
        /// Konstruktor tworzący i inicjalizujący obiekt klasy PolaZesMap
        /// </summary>
        internal PolaZesMap()
        {
            ToTable("POLAZES", "FK");
            HasKey(r => r.ID);


            // Every summary field must belong to a declaration through IdZesDekl. That declaration
            // exposes its fields through PolaZess.
            HasRequired(q => q.DeklZes).WithMany(q => q.PolaZess).HasForeignKey(q => q.IdZesDekl);
           
            // Properties
            Property(x => x.ID)
                .IsRequired();

            Property(x => x.IdZesDekl)
                .IsRequired();

            Property(x => x.NrPola)
                .IsRequired();
        }
    }
}
