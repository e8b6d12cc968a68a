/*
 * Maps DeclarationsEStatus to FK.DeclarationsEStatus with EDeclarationGuid as the key, so rows
 * with the same GUID count as one entity.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
   internal class DeclarationsEStatusMap : EntityTypeConfiguration<DeclarationsEStatus>
    {
        public  DeclarationsEStatusMap()
        {
            this.ToTable("DeclarationsEStatus", "FK");
            this.HasKey(r => r.EDeclarationGuid);
        }
    }
}
