/*
 * Maps RejestryVat onto table FK.rejVat for Entity Framework 6, giving each property an explicit
 * column name and, for all but Id, a required or optional flag. Most column names are the property
 * name in lower camel case, but several differ in casing (datadok, typabc, dozaplaty, Oczek,
 * RozId, korektaOSS). Renaming a property therefore never changes its column; only the string here
 * does. Amounts appear as Brutto, Netto and Vat and again with a Waluta suffix, each mapped to its
 * own column.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.DAL.Entities;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public class VatRegisterMap : EntityTypeConfiguration<RejestryVat>
    {
        public VatRegisterMap()
        {
            ToTable("rejVat", "FK");
            // Single-column key: each register row is identified by Id alone, so attaching a
            // second instance with an Id already tracked in the same context throws.
            HasKey(t => t.Id);

            // Id gets no IsRequired call; as the key it is required anyway.
            Property(t => t.Id)
                .HasColumnName("id");

            Property(t => t.Def)
                .HasColumnName("def")
                .IsRequired();

            // Okres is optional while OkrDok and RokDok are required, so a row may leave okres
            // null but never those two.
            Property(t => t.Okres)
                .HasColumnName("okres")
                .IsOptional();

            Property(t => t.RokDok)
                .HasColumnName("rokDok")
                .IsRequired();

            Property(t => t.DId)
                .HasColumnName("dId")
                .IsRequired();

            // The three Kontrahent columns are all optional, so a row may carry none of them.
            Property(t => t.Kontrahent)
                .HasColumnName("kontrahent")
                .IsOptional();

            Property(t => t.KontrahentStalyId)
                .HasColumnName("kontrahentStalyId")
                .IsOptional();

            Property(t => t.KontrahentJednId)
                .HasColumnName("kontrahentJednId")
                .IsOptional();

            Property(t => t.OkrDok)
                .HasColumnName("okrDok")
                .IsRequired();

            // A maximum length of 256 sets the column size in the model, and save-time validation
            // rejects longer strings. NumerKor uses the same limit.
            Property(t => t.NumerWl)
                .HasColumnName("numerWl")
                .HasMaxLength(256)
                .IsOptional();

            Property(t => t.DataDok)
                .HasColumnName("datadok")
                .IsOptional();

            Property(t => t.DataWS)
                .HasColumnName("dataWS")
                .IsOptional();

            Property(t => t.Nip)
                .HasColumnName("nip")
                .IsOptional();

            Property(t => t.TypAbc)
                .HasColumnName("typabc")
                .IsRequired();

            // This column name is capitalized, unlike sOczek below; the string must match the
            // table name of the column as written.
            Property(t => t.Oczek)
                .HasColumnName("Oczek")
                .IsRequired();

            Property(t => t.Nienaliczany)
                .HasColumnName("nienaliczany")
                .IsRequired();

            Property(t => t.DataKor)
                .HasColumnName("dataKor")
                .IsOptional();

            Property(t => t.NumerKor)
                .HasColumnName("numerKor")
                .HasMaxLength(256)
                .IsOptional();

            Property(t => t.Stawka)
                .HasColumnName("stawka")
                .IsRequired();

            Property(t => t.Brutto)
                .HasColumnName("brutto")
                .IsRequired();

            Property(t => t.Netto)
                .HasColumnName("netto")
                .IsRequired();

            Property(t => t.Vat)
                .HasColumnName("vat")
                .IsRequired();

            Property(t => t.DoZaplaty)
                .HasColumnName("dozaplaty")
                .IsRequired();

            Property(t => t.PozNum)
                .HasColumnName("pozNum")
                .IsRequired();

            Property(t => t.RozId)
                .HasColumnName("RozId")
                .IsRequired();

            Property(t => t.SOczek)
                .HasColumnName("sOczek")
                .IsRequired();

            Property(t => t.Sygnatura)
                .HasColumnName("sygnatura")
                .IsOptional();

            // Znacznik holds at most 3 characters; with save-time validation on, a fourth
            // character fails before any SQL is sent.
            Property(t => t.Znacznik)
                .HasColumnName("znacznik")
                .HasMaxLength(3)
                .IsOptional();

            Property(t => t.Ue)
                .HasColumnName("ue")
                .IsRequired();

            Property(t => t.Usluga)
                .HasColumnName("usluga")
                .IsRequired();

            Property(t => t.BruttoWaluta)
                .HasColumnName("bruttoWaluta")
                .IsRequired();

            Property(t => t.NettoWaluta)
                .HasColumnName("nettoWaluta")
                .IsRequired();

            Property(t => t.VatWaluta)
                .HasColumnName("vatWaluta")
                .IsRequired();

            Property(t => t.Rozbicie)
                .HasColumnName("rozbicie")
                .IsOptional();

            Property(t => t.Dekretacja)
                .HasColumnName("dekretacja")
                .IsOptional();

            Property(t => t.Danekh)
                .HasColumnName("danekh")
                .IsOptional();

            Property(t => t.AtrJpkV7)
                .HasColumnName("atrJpkV7")
                .IsRequired();

            // Both Kraj columns are limited to 2 characters, so a two-letter value fits while
            // anything longer fails validation on save.
            Property(t => t.KrajDostawy)
                .HasColumnName("krajDostawy")
                .HasMaxLength(2)
                .IsOptional();

            Property(t => t.KrajWysylki)
                .HasColumnName("krajWysylki")
                .HasMaxLength(2)
                .IsOptional();

            Property(t => t.RodzajDostawy)
                .HasColumnName("rodzajDostawy")
                .IsRequired();

            Property(t => t.KorektaOss)
                .HasColumnName("korektaOSS")
                .IsOptional();

            // From here on every description column is required, including KorektaOssOpis even
            // though KorektaOss itself is optional, so any insert or update must supply non-null
            // values for them.
            Property(t => t.OkresPierwotnyOpis)
                .HasColumnName("okresPierwotnyOpis")
                .IsRequired();

            Property(t => t.OkresOpis)
                .HasColumnName("okresOpis")
                .IsRequired();

            Property(t => t.ABCD)
                .HasColumnName("ABCD")
                .IsRequired();

            Property(t => t.KorektaOssOpis)
                .HasColumnName("korektaOssOpis")
                .IsRequired();

            Property(t => t.ZnacznikTag)
                .HasColumnName("znacznikTag")
                .IsRequired();

            Property(t => t.StawkaOpis)
                .HasColumnName("stawkaOpis")
                .IsRequired();

            Property(t => t.KontrahentNumer)
                .HasColumnName("kontrahentNumer")
                .IsRequired();

            Property(t => t.RodzajDostawyOpis)
                .HasColumnName("rodzajDostawyOpis")
                .IsRequired();
        }
    }
}
