/*
 * Maps ProfileString onto table INIFILE in schema FK, where a value is found by file, section and
 * key; inserts and updates are both sent to the stored procedure amsys_WriteProfileString instead
 * of generated SQL.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.DAL.Mappings
{
    /// <summary>
    /// Mapowanie dla <see cref="ProfileString"/>
    /// </summary>
    public class ProfileStringMap : EntityTypeConfiguration<ProfileString>
    {
        /// <summary>
        /// Konstruktor z mapowaniami dla klasy <see cref="ProfileString"/>
        /// </summary>
        public ProfileStringMap()
        {
            ToTable("INIFILE", "FK");
            // The key is the file, section and key triple, so each setting is unique per triple,
            // as in an INI file.
            HasKey(p => new { p.FileName, p.Section, p.Key});
            Property(p => p.FileName).HasColumnName("plik");
            Property(p => p.Section).HasColumnName("sekcja");
            Property(p => p.Key).HasColumnName("klucz");
            Property(p => p.Value).HasColumnName("napis");

            MapToStoredProcedures(c =>
                {
                    c.Insert(p => p.HasName("amsys_WriteProfileString", "FK"));
                    c.Update(p => p.HasName("amsys_WriteProfileString", "FK"));
                });
        }
    }
}
