/*
 * Maps the Zapisy entity to the FK.zapisy table, naming every column explicitly in camel case and
 * marking which ones are required. Each Property call pairs one property with its column. With
 * IsRequired, a null in that property fails Entity Framework validation on save, and the column is
 * created as non-nullable.
 */
using PrilaDex.FK.Api.DAL.Entities;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public class DocumentAccountingRecordsMap : System.Data.Entity.ModelConfiguration.EntityTypeConfiguration<Zapisy>
    {
        public DocumentAccountingRecordsMap()
        {
            this.ToTable("zapisy", "FK");
            // Id alone is the key, so Find takes a single value and each Id identifies one record
            // in the context.
            this.HasKey(z => z.Id);
            // The property Id maps to the lowercase column id, and the same naming pattern holds
            // for every column below.
            this.Property(z => z.Id).HasColumnName("id").IsRequired();
            this.Property(z => z.RokId).HasColumnName("rokId").IsRequired();
            // Waluta, Tabela, Dokument, Opis, Synt, NumerDok, KontraktId and the date columns
            // dataokr, dataZap, przeksData and dataKPKW have no IsRequired. They stay optional
            // unless their property type is a non-nullable value type.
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
            // Poz1 to Poz5 are five separate required columns, not a collection.
            this.Property(z => z.Poz1).HasColumnName("poz1").IsRequired();
            this.Property(z => z.Poz2).HasColumnName("poz2").IsRequired();
            this.Property(z => z.Poz3).HasColumnName("poz3").IsRequired();
            this.Property(z => z.Poz4).HasColumnName("poz4").IsRequired();
            this.Property(z => z.Poz5).HasColumnName("poz5").IsRequired();
            // Kurs and the przeks, przeksKR, kursEuro, przeksKwota and przeksKurs columns are all
            // required, while przeksData next to them is optional.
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
            // Uid is required but is not part of the key, and this mapping does not declare it
            // unique.
            this.Property(z => z.Uid).HasColumnName("uid").IsRequired();
            this.Property(z => z.DataKPKW).HasColumnName("dataKPKW");
        }
    }
}
