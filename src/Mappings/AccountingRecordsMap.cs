/*
 * Maps the Zapisy entity onto the zapisy table in the FK schema for Entity Framework 6. Each
 * property is bound to a named column, and the map marks which columns may not be null. It also
 * declares the one-to-many link from a record to its CechyZapisu features, whose ojciec column
 * holds the record's id. CechyZapisuMap configures the feature side of that link. Neither map
 * takes effect until a model builder adds it to its configurations.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.DAL.Entities;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Konfiguracja odwzorowania obiektu mapującego zapis księgowy do tabeli zapisy
    /// </summary>
    public class AccountingRecordsMap : EntityTypeConfiguration<Zapisy>
    {
        public AccountingRecordsMap()
        {
            // definiowanie tabeli
            this.ToTable("zapisy", "FK");
            // Id alone is the key, so it is the value that the Ojciec of each feature row must
            // match.
            this.HasKey(z => z.Id);

            // Column names are given explicitly so renaming a C# property does not change the
            // column it reads. IsRequired makes a column NOT NULL if EF generates the schema. For
            // reference-type properties, it also makes EF validation reject a null before saving.
            this.Property(z => z.Id).HasColumnName("id").IsRequired();
            this.Property(z => z.RokId).HasColumnName("rokId").IsRequired();
            // Properties left without IsRequired, such as Waluta, Tabela and Dokument, are
            // optional only if their C# types allow null.
            this.Property(z => z.Waluta).HasColumnName("waluta");
            this.Property(z => z.Tabela).HasColumnName("tabela");
            this.Property(z => z.IdDlaRozliczen).HasColumnName("idDlaRozliczen").IsRequired();
            this.Property(z => z.Dokument).HasColumnName("dokument");
            this.Property(z => z.Pozycja).HasColumnName("pozycja").IsRequired();
            this.Property(z => z.Rozbicie).HasColumnName("rozbicie").IsRequired();
            this.Property(z => z.Typopisu).HasColumnName("typopisu").IsRequired();
            this.Property(z => z.TypRozb).HasColumnName("typRozb").IsRequired();
            this.Property(z => z.Kwota).HasColumnName("kwota").IsRequired();
            this.Property(z => z.Wkwota).HasColumnName("wkwota").IsRequired();
            this.Property(z => z.ZapisRownolegly).HasColumnName("zapisRownolegly").IsRequired();
            this.Property(z => z.Strona).HasColumnName("strona").IsRequired();
            this.Property(z => z.Automat).HasColumnName("automat").IsRequired();
            this.Property(z => z.KontoRap).HasColumnName("kontoRap").IsRequired();
            this.Property(z => z.Dataokr).HasColumnName("dataokr");
            this.Property(z => z.DataZap).HasColumnName("dataZap");
            this.Property(z => z.Opis).HasColumnName("opis");
            this.Property(z => z.Synt).HasColumnName("synt");
            this.Property(z => z.Poz1).HasColumnName("poz1").IsRequired();
            this.Property(z => z.Poz2).HasColumnName("poz2").IsRequired();
            this.Property(z => z.Poz3).HasColumnName("poz3").IsRequired();
            this.Property(z => z.Poz4).HasColumnName("poz4").IsRequired();
            this.Property(z => z.Poz5).HasColumnName("poz5").IsRequired();
            this.Property(z => z.Kurs).HasColumnName("kurs").IsRequired();
            this.Property(z => z.Przeks).HasColumnName("przeks").IsRequired();
            this.Property(z => z.NumerDok).HasColumnName("numerDok");
            this.Property(z => z.NrRozbKP).HasColumnName("nrRozbKP").IsRequired();
            this.Property(z => z.Typkursu).HasColumnName("typkursu").IsRequired();
            this.Property(z => z.PrzeksKR).HasColumnName("przeksKR").IsRequired();
            this.Property(z => z.KursEuro).HasColumnName("kursEuro").IsRequired();
            this.Property(z => z.PrzeksKwota).HasColumnName("przeksKwota").IsRequired();
            this.Property(z => z.PrzeksKurs).HasColumnName("przeksKurs").IsRequired();
            this.Property(z => z.PrzeksData).HasColumnName("przeksData");
            this.Property(z => z.KontraktId).HasColumnName("kontraktId");
            this.Property(z => z.ZapisVat).HasColumnName("zapisVat").IsRequired();
            this.Property(z => z.Uid).HasColumnName("uid").IsRequired();
            this.Property(z => z.DataKPKW).HasColumnName("dataKPKW");
            // WithRequired means a feature cannot exist without its record, so Ojciec must hold an
            // existing Id. The collection is loaded through that key. The anonymous key has one
            // member because the principal key is just Id.
            this.HasMany(z => z.Cechy).WithRequired().HasForeignKey(c => new { c.Ojciec });
        }
    }
}
