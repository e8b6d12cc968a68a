using PrilaDex.FK.Api.DAL.Entities;
using System;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Klasa odwzorowania do Entity Framework
    /// </summary>
    public class UzgodnienieImportuMap : EntityTypeConfiguration<UzgodnienieImportu>
    {
        /// <summary>
        /// Konstruktor odwzorowania do Entity Framework
        /// </summary>
        public UzgodnienieImportuMap()
        {
            // The constructor passes itself, so the null check below never fires from this path.
            ConfigureEntity(this);
        }

        /// <summary>
        /// Funkcja konfigurująca tabele.
        /// </summary>
        /// <param name="entity">Obiekt encji EF</param>
        private void ConfigureEntity(EntityTypeConfiguration<UzgodnienieImportu> entity)
        {
            // Guards callers that pass a configuration explicitly; the calls below configure this
            // instance, not the argument.
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            // Nazwa tabeli i schema
            ToTable("IMP_MAP", "FK");

            // Primary Key
            HasKey(e => e.id);

            // Properties
            Property(e => e.idLog);
            Property(e => e.idProfilu);
            Property(e => e.typ);
            // Both party names are limited to 100 characters by EF validation.
            Property(e => e.nad).HasMaxLength(100);
            Property(e => e.odb).HasMaxLength(100);
            Property(e => e.rokId);
        }
    }
}
