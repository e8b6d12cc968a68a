/*
 * Maps RecordsForTurnovers to the FK.RecordsForTurnovers table, keyed on UniqueKey alone, and ties
 * each row to exactly one required Account.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    public class RecordsForTurnoversMaps : EntityTypeConfiguration<RecordsForTurnovers>
    {
        public RecordsForTurnoversMaps()
        {
            ToTable("RecordsForTurnovers", "FK");

            HasKey(x => new
            {
                x.UniqueKey
            });

            // The seven-part foreign key (year, Syntetyka, five levels) is matched to the key of
            // Account by position, so count, order and types must agree.
            HasRequired(x => x.Account)
            .WithMany(x => x.RecordsForTurnovers)
            .HasForeignKey(x => new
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
