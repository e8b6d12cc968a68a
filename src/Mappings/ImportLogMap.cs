using PrilaDex.FK.Api.DAL.Entities;
using System;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Klasa odwzorowania do Entity Framework
    /// </summary>
    public class ImportLogMap : EntityTypeConfiguration<ImportLog>
    {
        /// <summary>
        /// Konstruktor odwzorowania do Entity Framework
        /// </summary>
        public ImportLogMap()
        {
            // The constructor passes itself, so the null check below never fires from this path.
            ConfigureEntity(this);
        }

        /// <summary>
        /// Funkcja konfigurująca tabele.
        /// </summary>
        /// <param name="entity">Obiekt encji EF</param>
        private void ConfigureEntity(EntityTypeConfiguration<ImportLog> entity)
        {
            // Guards callers that pass a configuration explicitly; the calls below configure this
            // instance, not the argument.
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            // Nazwa tabeli i schema
            ToTable("logowania", "FK");

            // Primary Key
            HasKey(e => e.id);

            // Properties
            Property(e => e.idProfilu);
            Property(e => e.operacja);
            Property(e => e.uzytkownik).HasMaxLength(40);
            // The operation timestamp is the only field marked required; the other columns accept
            // nulls where their types allow.
            Property(e => e.dataCzasOperacji).IsRequired();
            Property(e => e.nadawca).HasMaxLength(40);
            // Remarks are stored as nvarchar(max), so no length limit applies to them.
            Property(e => e.uwagi).HasColumnType("nvarchar(max)");
        }
    }
}
