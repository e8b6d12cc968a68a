/*
 * Maps TypyCech to the FK.typycech table with explicit lower-case column names and a key of year,
 * kind and id together.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Odwzorowanie encji EF dla tabeli zawierającej informacje o rodzajach cechy.
    /// </summary>
    public class TypyCechMap : EntityTypeConfiguration<TypyCech>
    {
        /// <summary>
        /// Konstruktor klasy <c>TypyCechMap</c>.
        /// </summary>
        public TypyCechMap()
        {
            ToTable("typycech", "FK");

            // An Id is unique only within one RokId and Rodzaj, so the same Id may recur under
            // another year or kind.
            HasKey(t => new
            {
                t.RokId,
                t.Rodzaj,
                t.Id
            });

            Property(t => t.RokId)
                .HasColumnName("rokId")
                .IsRequired();

            Property(t => t.Rodzaj)
                .HasColumnName("rodzaj")
                .IsRequired();

            Property(t => t.Id)
                .HasColumnName("id")
                .IsRequired();

            // Nazwa and Znaczenie are required, while Opis and Baza keep the nullability of their
            // property types.
            Property(t => t.Nazwa)
                .HasColumnName("nazwa")
                .IsRequired();

            Property(t => t.Opis)
                .HasColumnName("opis");

            Property(t => t.Znaczenie)
                .HasColumnName("znaczenie")
                .IsRequired();

            Property(t => t.Baza)
                .HasColumnName("baza");
        }
    }
}
