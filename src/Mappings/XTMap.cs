/*
 * Maps XT onto table FK.XT, giving each property its lowercase column name. Nullability is left to
 * EF conventions, since no property is marked required or optional.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.DAL.Entities;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public class XTMap : EntityTypeConfiguration<XT>
    {
        public XTMap()
        {
            ToTable("XT", "FK");
            HasKey(t => t.Id);

            Property(t => t.Id)
                .HasColumnName("id");

            Property(t => t.Flag)
                .HasColumnName("flag");

            Property(t => t.Subtyp)
                .HasColumnName("subtyp");

            Property(t => t.Typ)
                .HasColumnName("typ");

            Property(t => t.Super)
                .HasColumnName("super");

            Property(t => t.Root)
                .HasColumnName("root");

            Property(t => t.Podkatalog)
                .HasColumnName("podkatalog");

            Property(t => t.Zawartosc)
                .HasColumnName("zawartosc");

            Property(t => t.Baza)
                .HasColumnName("baza");

            Property(t => t.Klient)
                .HasColumnName("klient");

            Property(t => t.Wartosc)
                .HasColumnName("wartosc");

            // DokumentRokId is excluded from the model. It is never read from or written to the
            // table, and using it in a LINQ to Entities query fails at run time.
            Ignore(t => t.DokumentRokId);
        }
    }
}
