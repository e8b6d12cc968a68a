/*
 * Maps DaneKontrahenta onto the DaneKh table in the FK schema, with Id as its key. No column name
 * is given except for id, so each other property reads the column of the same name by EF
 * convention. Nullability follows the C# types.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Dane kontrahenta
    /// </summary>
    public class ContractorDataMap : EntityTypeConfiguration<DaneKontrahenta>
    {
        public ContractorDataMap()
        {
            // definiowanie tabeli
            this.ToTable("DaneKh", "FK");
            this.HasKey(d => d.Id);

            this.Property(d => d.Id).HasColumnName("id").IsRequired();
            this.Property(d => d.Nazwa);
            this.Property(d => d.Nip);
            this.Property(d => d.Kraj);
            this.Property(d => d.Miejscowosc);
            this.Property(d => d.Ulica);
            this.Property(d => d.Dom);
            this.Property(d => d.Lokal);
            this.Property(d => d.KodPocztowy);
            this.Property(d => d.Poczta);
            this.Property(d => d.Baza);
            this.Property(d => d.Kontrahent);
        }
    }
}
