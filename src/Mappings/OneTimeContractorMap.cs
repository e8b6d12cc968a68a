/*
 * Configures Entity Framework to store KontrahenciJednorazowi rows in table khjednokrotni of
 * schema FK, keyed by Id alone; only RokId and Id are marked required, and the remaining
 * properties keep default conventions for column names and nullability.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.DAL.Entities;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Klasa mapująca entity kontrahenci jednorazowi
    /// </summary>
    public class OneTimeContractorMap : EntityTypeConfiguration<KontrahenciJednorazowi>
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public OneTimeContractorMap()
        {
            ToTable("khjednokrotni", "FK");
            // Identity rests on Id alone, so RokId takes no part in it although it is required.
            HasKey(k => k.Id);

            Property(k => k.RokId).IsRequired();
            Property(k => k.Id).IsRequired();
            Property(k => k.Nip);
            Property(k => k.Nazwa);
            Property(k => k.Miejscowosc);
            Property(k => k.Ulica);
            Property(k => k.NumerDomu);
            Property(k => k.NumerMieszk);
            Property(k => k.Kod);
        }
    }
}
