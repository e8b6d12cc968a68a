/*
 * Maps Dekl to the FK.DEKL table and marks its main columns as required. The class and constructor
 * are internal, so only this assembly can create the map.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    internal class DeklMap: EntityTypeConfiguration<Dekl>
    {
        internal DeklMap()
        {
            this.ToTable("DEKL","FK");
            // The key is Idx, not ID, and DeklZes references Dekl through Idx. ID remains a
            // separate required column.
            this.HasKey(r=>r.Idx);
            this.Property(x => x.ID).IsRequired();
            this.Property(x => x.TypDekl).IsRequired();
            this.Property(x => x.Nazwa).IsRequired();
            this.Property(x => x.Wzor).IsRequired();
            this.Property(x => x.Rodzaj).IsRequired();
            this.Property(x => x.Autor).IsRequired();
            this.Property(x => x.Poczatek).IsRequired();
            this.Property(x => x.Aktywny).IsRequired();
            this.Property(x => x.Idx).IsRequired();

        }
    }    
}
