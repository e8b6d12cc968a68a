/*
 * Maps DeclarationsJPKStatus to FK.DeclarationsJPKStatus with JpkGuid as the key, so rows with the
 * same GUID count as one entity.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
   internal class DeclarationsJPKStatusMap : EntityTypeConfiguration<DeclarationsJPKStatus>
    {
        public  DeclarationsJPKStatusMap()
        {
            this.ToTable("DeclarationsJPKStatus", "FK");
            this.HasKey(r => r.JpkGuid);
        }
    }
}
