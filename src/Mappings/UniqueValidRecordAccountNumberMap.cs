/*
 * Maps UniqueValidRecordAccountNumber to FK.UniqueValidRecordAccountNumbers, keyed by year,
 * Syntetyka and five sub-levels, so each full account number is one entity per year.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public class UniqueValidRecordAccountNumberMap : EntityTypeConfiguration<UniqueValidRecordAccountNumber>
    {
        public UniqueValidRecordAccountNumberMap()
        {
            ToTable("UniqueValidRecordAccountNumbers", "FK");

            HasKey(x => new
            {
                x.RokId,
                x.Syntetyka,
                x.Poziom1,
                x.Poziom2,
                x.Poziom3,
                x.Poziom4,
                x.Poziom5
            });
        }
    }
}
