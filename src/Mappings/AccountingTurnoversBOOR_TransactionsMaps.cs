/*
 * Maps the transactions turnover entity to FK.AccountingTurnoversBOOR_Transactions; the seven key
 * parts are listed in a fixed order, which EF takes as the composite key order, and RokId maps to
 * YearId.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.DAL.Entities;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public  class AccountingTurnoversBOOR_TransactionsMaps : EntityTypeConfiguration<AccountingTurnoversBOOR_Transactions>
    {
        public AccountingTurnoversBOOR_TransactionsMaps()
        {
            this.ToTable("AccountingTurnoversBOOR_Transactions", "FK");

            this.HasKey(x => new {x.RokId, x.Syntetyka, x.Poziom1, x.Poziom2, x.Poziom3, x.Poziom4, x.Poziom5});

            this.Property(x => x.RokId).HasColumnName("YearId");
        }
    }
}
