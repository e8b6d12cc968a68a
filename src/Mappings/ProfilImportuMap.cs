/*
 * Describes how Entity Framework stores ProfilImportu in table profile of schema FK: the
 * constructor hands itself to ConfigureEntity, which sets the key, the length limits for text
 * fields and the required flags for the flag-like fields.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.DAL.Entities;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Klasa mapowania entity profil importu
    /// </summary>
    public class ProfilImportuMap : EntityTypeConfiguration<ProfilImportu>
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public ProfilImportuMap()
        {
            // Passing this means the null check below cannot fail from here, and the calls inside
            // act on this object rather than on the argument.
            ConfigureEntity(this);
        }

        /// <summary>
        /// Konfiguruje encję
        /// </summary>
        /// <param name="entity">encja profil importu</param>
        private void ConfigureEntity(EntityTypeConfiguration<ProfilImportu> entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            // Table & Column Mappings
            ToTable("profile", "FK");
            HasKey(e => e.id);
            
            Property(e => e.nazwaProfilu)
                .HasColumnName("nazwaProfilu")
                .HasMaxLength(100);

            // These limits size the columns in the model, and values longer than them fail Entity
            // Framework validation when saving.
            Property(e => e.uzytkownik).HasMaxLength(50);
            Property(e => e.katalogDanych).HasMaxLength(255);
            Property(e => e.maskaPlikow).HasMaxLength(100);
            Property(e => e.szablon).HasMaxLength(100);            
            Property(e => e.katalogZwrotny).HasMaxLength(255);
            Property(e => e.katalogArchiwum).HasMaxLength(255);
            Property(e => e.potwierdzDoArchiwum).IsRequired();
            Property(e => e.usunPoWczytaniu).IsRequired();
            Property(e => e.wzorcowy).IsRequired();
            Property(e => e.autosprawdzanie).IsRequired();
            Property(e => e.szablonXSLT).HasMaxLength(100);
            Property(e => e.czyViaPWF).IsRequired();
        }
    }
}
