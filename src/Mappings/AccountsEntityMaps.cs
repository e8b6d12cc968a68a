/*
 * Maps AccountsEntity to FK.Accounts using the seven-part key RokId, Syntetyka, Poziom1 to
 * Poziom5, and links an optional BoorAccounts whose Account is required; EF6 gives such one-to-one
 * links a shared primary key.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.DAL.Entities;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public class AccountsEntityMaps : EntityTypeConfiguration<AccountsEntity>
    {
        public AccountsEntityMaps()
        {
            // Table & Column Mappings
            this.ToTable("Accounts", "FK");

            this.HasKey(x => new {x.RokId, x.Syntetyka, x.Poziom1, x.Poziom2, x.Poziom3, x.Poziom4, x.Poziom5});

            // Relationships
            this.HasOptional(x => x.BoorAccounts)
                .WithRequired(x => x.Account);
        }
    }
}
