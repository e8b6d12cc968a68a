/*
 * Maps the accounts turnover entity to the FK schema table AccountingTurnoversBOOR_Accounts, keyed
 * by RokId, Syntetyka and Poziom1 to Poziom5, with RokId stored in the YearId column.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.DAL.Entities;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public  class AccountingTurnoversBOOR_AccountsMaps : EntityTypeConfiguration<AccountingTurnoversBOOR_Accounts>
    {
        public AccountingTurnoversBOOR_AccountsMaps()
        {
            this.ToTable("AccountingTurnoversBOOR_Accounts", "FK");

            this.HasKey(x => new {x.RokId, x.Syntetyka, x.Poziom1, x.Poziom2, x.Poziom3, x.Poziom4, x.Poziom5});

            this.Property(x => x.RokId).HasColumnName("YearId");
        }
    }
}
