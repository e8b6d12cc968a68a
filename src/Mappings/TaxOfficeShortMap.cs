/*
 * Maps the short tax office DTO to FK.TaxOfficeShortView and names each column explicitly. No key
 * is declared, so Entity Framework takes the Id property as the key by convention.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Common.Business.Interfaces.TaxOffices.DTO;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Klasa mapująca obiekty TaxOfficeShortView na widok TaxOfficeShortView.
    /// </summary>
    public class TaxOfficeShortMap : EntityTypeConfiguration<TaxOfficeShortDTO>
    {
        /// <summary>
        /// Konstruktor klasy mapującej.
        /// </summary>
        public TaxOfficeShortMap()
        {
            ToTable("TaxOfficeShortView", "FK");
            Property(x => x.Id).HasColumnName("Id");
            Property(x => x.Shortcut).HasColumnName("Shortcut");
            Property(x => x.Name).HasColumnName("Name");
            Property(x => x.Place).HasColumnName("Place");
            Property(x => x.Position).HasColumnName("Position");
            // IsActive is the only property here whose column name differs from it, and it reads
            // the Active column.
            Property(x => x.IsActive).HasColumnName("Active");
        }
    }
}
