/*
 * Configures how Urzad_sk maps to the urzad_sk table in the fk schema. The id column is the key,
 * and each listed column gets a required or optional flag and, for strings, a maximum length.
 */
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.Entity.ModelConfiguration;


/// <summary>
/// EF configuration for Urzad_sk
/// </summary>
public class Urzad_skMap : EntityTypeConfiguration<Urzad_sk>
{
    public Urzad_skMap()
    {
        //Table
        this.ToTable("urzad_sk", "fk");

        //PK
        this.HasKey(t => t.id);
        this.Property(t => t.id);

        //Fields:
        this.Property(t => t.nazwa).IsRequired().HasMaxLength(60);
        // EF validation enforces the Required and HasMaxLength rules before insert or update. A
        // null or over-long value fails SaveChanges with a validation error instead of reaching
        // the database.
        this.Property(t => t.ulica).IsRequired().HasMaxLength(50);
        this.Property(t => t.nrdomu).IsOptional();
        this.Property(t => t.kod).IsOptional();
        this.Property(t => t.miejsce).IsRequired().HasMaxLength(50);
        this.Property(t => t.symbol).IsOptional().HasMaxLength(65);
        this.Property(t => t.rachunek).IsRequired().HasMaxLength(50);
        this.Property(t => t.pozycja).IsRequired();
        this.Property(t => t.rodzaj).IsOptional();
        this.Property(t => t.katalog).IsOptional();
        this.Property(t => t.aktywny).IsRequired();
        this.Property(t => t.typ).IsRequired();

        this.Property(t => t.znacznik).IsOptional().HasMaxLength(3);
        this.Property(t => t.skrot).IsOptional().HasMaxLength(50);
        this.Property(t => t.flag).IsOptional();
        this.Property(t => t.super).IsOptional();
        this.Property(t => t.kodUS).IsOptional().HasMaxLength(5);
        this.Property(t => t.swiftbic).IsOptional().HasMaxLength(11);
    }
}
