/*
 * Maps DeklZes to FK.DEKLZES and ties each row to exactly one parent Dekl.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
   internal class DeklZesMap: EntityTypeConfiguration<DeklZes>
    {
     internal   DeklZesMap()
        {
            this.ToTable("DEKLZES", "FK");
            this.HasKey(r => r.ID);

            // IdDekl holds the parent's key, which DeklMap sets to Idx, not ID. A DeklZes cannot
            // exist without a Dekl, and Dekl.DeklZess lists its rows.
            this.HasRequired(q => q.Dekl).WithMany(q => q.DeklZess).HasForeignKey(q => q.IdDekl);

            this.Property(x => x.ID).IsRequired();
            this.Property(x => x.TypDekl).IsRequired();
            this.Property(x => x.IdUser).IsRequired();
        }
    }    
}
