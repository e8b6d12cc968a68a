/*
 * Maps the AccountsPlanDTO business type directly onto the plankont table in the FK schema, so
 * queries over it read chart-of-accounts rows without a separate entity class. Every column gets
 * an explicit SQL type as well as its name. The typN/wartN pairs, numbered 1 to 5, are all mapped
 * the same way, as required int columns.
 */
using System.Data.Entity.ModelConfiguration;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.DAL.Mappings
{

    /// <summary>
    /// Konfiguracja odwzorowania obiektu mapującego Plan Kont do tabeli plankont
    /// </summary>
    internal class AccountsPlanDTOMap : EntityTypeConfiguration<AccountsPlanDTO>
    {
        public AccountsPlanDTOMap()
        {
            // definiowanie tabeli
            this.ToTable("plankont", "FK");

            // podstawowe właściwości kolumn
            this.HasKey(f => f.id);
            // In EF6, tinyint corresponds to byte and smallint to short. The C# property types
            // must be compatible with the SQL types given here, or building the model fails.
            this.Property(f => f.analit).HasColumnName("analit").HasColumnType("tinyint").IsRequired();
            this.Property(f => f.typ).HasColumnName("typ").HasColumnType("tinyint").IsRequired();
            this.Property(f => f.podtyp).HasColumnName("podtyp").HasColumnType("tinyint").IsRequired();
            this.Property(f => f.flagi).HasColumnName("flagi").HasColumnType("tinyint").IsRequired();
            // IsRequired with HasMaxLength makes EF validation reject a null skrot or one longer
            // than 100 characters on save. nazwa may be null but is capped at 200 characters.
            this.Property(f => f.skrot).HasColumnName("skrot").HasColumnType("varchar").IsRequired().HasMaxLength(100);
            this.Property(f => f.nazwa).HasColumnName("nazwa").HasColumnType("varchar").IsOptional().HasMaxLength(200);
            this.Property(f => f.syntet).HasColumnName("syntet").HasColumnType("int").IsRequired();
            this.Property(f => f.typ1).HasColumnName("typ1").HasColumnType("int").IsRequired();
            this.Property(f => f.wart1).HasColumnName("wart1").HasColumnType("int").IsRequired();
            this.Property(f => f.typ2).HasColumnName("typ2").HasColumnType("int").IsRequired();
            this.Property(f => f.wart2).HasColumnName("wart2").HasColumnType("int").IsRequired();
            this.Property(f => f.typ3).HasColumnName("typ3").HasColumnType("int").IsRequired();
            this.Property(f => f.wart3).HasColumnName("wart3").HasColumnType("int").IsRequired();
            this.Property(f => f.typ4).HasColumnName("typ4").HasColumnType("int").IsRequired();
            this.Property(f => f.wart4).HasColumnName("wart4").HasColumnType("int").IsRequired();
            this.Property(f => f.typ5).HasColumnName("typ5").HasColumnType("int").IsRequired();
            this.Property(f => f.wart5).HasColumnName("wart5").HasColumnType("int").IsRequired();
            // generacja is the only optional int column, and it can hold null only if its C# type
            // is a nullable int.
            this.Property(f => f.generacja).HasColumnName("generacja").HasColumnType("int").IsOptional();
            this.Property(f => f.kontrolaSaldaWB).HasColumnName("kontrolaSaldaWB").HasColumnType("tinyint").IsRequired();
            this.Property(f => f.kontoKK).HasColumnName("kontoKK").HasColumnType("tinyint").IsRequired();
            this.Property(f => f.flagi).HasColumnName("flagi").HasColumnType("tinyint").IsRequired();
            this.Property(f => f.kontrolaRozrach).HasColumnName("kontrolaRozrach").HasColumnType("int").IsRequired();
            this.Property(f => f.rvat).HasColumnName("rvat").HasColumnType("smallint").IsRequired();
            this.Property(f => f.listek).HasColumnName("listek").HasColumnType("smallint").IsRequired();
            // guid is stored as uniqueidentifier, so the property it maps must be a Guid.
            this.Property(f => f.guid).HasColumnName("guid").HasColumnType("uniqueidentifier").IsRequired();
        }
    }
}
