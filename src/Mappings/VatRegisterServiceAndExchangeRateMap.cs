/*
 * Maps UslugiKursyRejestruVat onto table FK.UDok with column names matching the property names,
 * keyed by Id. RokId, DokId, TypExt, Wartosc and TypKursu are marked required. ExtId, Nazwa and
 * Data get no nullability call, so EF's convention decides: nullable types and strings become
 * nullable columns, and non-nullable value types become required.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public class VatRegisterServiceAndExchangeRateMap : EntityTypeConfiguration<UslugiKursyRejestruVat>
    {
        public VatRegisterServiceAndExchangeRateMap()
        {
            ToTable("UDok", "FK");

            HasKey(u => u.Id);

            Property(u => u.Id)
                .HasColumnName("id")
                .IsRequired();

            Property(u => u.RokId)
                .HasColumnName("RokId")
                .IsRequired();

            Property(u => u.DokId)
                .HasColumnName("DokId")
                .IsRequired();

            Property(u => u.ExtId)
                .HasColumnName("ExtId");

            Property(u => u.TypExt)
                .HasColumnName("TypExt")
                .IsRequired();

            Property(u => u.Nazwa)
                .HasColumnName("Nazwa");

            Property(u => u.Wartosc)
                .HasColumnName("Wartosc")
                .IsRequired();

            Property(u => u.Data)
                .HasColumnName("Data");

            Property(u => u.TypKursu)
                .HasColumnName("TypKursu")
                .IsRequired();
        }
    }
}
