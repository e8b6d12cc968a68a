/*
 * Maps the records turnover entity to FK.AccountingTurnoversBOOR_Records with the same seven-part
 * composite key, and stores the RokId property in the YearId column instead of a column named
 * RokId.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.DAL.Entities;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public  class AccountingTurnoversBOOR_RecordsMaps : EntityTypeConfiguration<AccountingTurnoversBOOR_Records>
    {
        public AccountingTurnoversBOOR_RecordsMaps()
        {
            this.ToTable("AccountingTurnoversBOOR_Records", "FK");

            this.HasKey(x => new {x.RokId, x.Syntetyka, x.Poziom1, x.Poziom2, x.Poziom3, x.Poziom4, x.Poziom5});

            this.Property(x => x.RokId).HasColumnName("YearId");
        }
    }
}
