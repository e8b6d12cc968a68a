/*
 * Maps DeclarationDTO to the FK.Declarations table, keyed by Id.
 */
using PrilaDex.FK.Api.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public class DeclarationDTOMap : EntityTypeConfiguration<DeclarationDTO>
    {
        public DeclarationDTOMap()
        {
            this.ToTable("Declarations", "FK");
            this.HasKey(r => r.Id);
            // UniqueDeclarationName has no column, so it is never loaded or saved.
            this.Ignore(r => r.UniqueDeclarationName);
        }
    }
}
