/*
 * Maps DefinicjeDokumentow to the FK.def_dok table with Id as its key.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public class DocumentDefinitionMap : EntityTypeConfiguration<DefinicjeDokumentow>
    {
        public DocumentDefinitionMap()
        {
            this.ToTable("def_dok", "FK");
            this.HasKey(d => d.Id);
            // These Property calls add no settings, so each property keeps the column name, type
            // and nullability that Entity Framework conventions give it. For example, DNazwa maps
            // to a DNazwa column. To change a column, add a setting such as HasColumnName or
            // IsRequired to its call.
            this.Property(d => d.Id);
            this.Property(d => d.DNazwa);
            this.Property(d => d.Rejestr);
            this.Property(d => d.DForm);
            this.Property(d => d.DZs);
            this.Property(d => d.DAktywny);
            this.Property(d => d.AutoTrans);
            this.Property(d => d.TerminTrans);
            this.Property(d => d.KonfOkres);
            this.Property(d => d.DFR);
            this.Property(d => d.Korekta);
            this.Property(d => d.KontoKasy);
            this.Property(d => d.DED);
            this.Property(d => d.VatWal);
            this.Property(d => d.Waluta);
            this.Property(d => d.DUE);
            this.Property(d => d.DUsl);
            this.Property(d => d.VatOkres);
            this.Property(d => d.Rejestr2);
            this.Property(d => d.DZero);
            this.Property(d => d.Flagi);

        }
    }
}
