using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Odwzorowanie encji EF dla tabeli zawierającej informacje o wzorcach uzgodnień rejestrów KSEF.
    /// </summary>
    public class KsefReconciliationTemplateMap : EntityTypeConfiguration<KsefWzorceUzgodnienia>
    {
        /// <summary>
        /// Konstruktor klasy <c>KsefReconciliationTemplateMap</c>.
        /// </summary>
        public KsefReconciliationTemplateMap()
        {
            // One template per combination of NIP, kind and type; adding a second row with the
            // same three values conflicts with the key.
            ToTable("KsefWzorceUzgodnienia", "FK");

            // Klucz złożony w postaci: nip + typ uzgodnienia (operacji) + rodzaj uzgodnienia (atrybut)
            HasKey(t => new
            {
                t.Nip,
                t.Rodzaj,
                t.Typ
            });

            Property(t => t.Nip)
                .HasColumnName("nip")
                .IsRequired();

            Property(t => t.Rodzaj)
                .HasColumnName("rodzaj")
                .IsRequired();

            Property(t => t.Typ)
                .HasColumnName("typ")
                .IsRequired();

            // Required here means EF rejects a null template id before the insert.
            Property(t => t.IdWzorca)
                .HasColumnName("idWzorca")
                .IsRequired();
            Property(t => t.RokId)
                .HasColumnName("rokId")
                .IsRequired();
        }
    }
}
