using PrilaDex.FK.Api.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
	/// <summary>
	/// Klasa mapująca obiekty Waluty na tabelę Waluty
	/// </summary>
	public class CurrencyMap : EntityTypeConfiguration<Currency>
	{		
		/// <summary>
		/// Konstruktor klasy mapującej
		/// </summary>
		public CurrencyMap()
		{
			ToTable("Waluty", "FK");
			HasKey(c => c.Id);
			// Length limits of 3 and 39 are enforced by validation before the save runs.
			Property(c => c.Shortcut).HasColumnName("skrot").HasMaxLength(3);
			Property(c => c.Name).HasColumnName("nazwa").HasMaxLength(39);
		}
	}
}
