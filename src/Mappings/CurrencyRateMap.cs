/*
 * Maps currency rates to FK.CurrencyRates with a required datetime Date and the three rates stored
 * as decimal(18,8), and sends inserts, updates and deletes through stored procedures.
 */
using PrilaDex.FK.Api.BusinessLayer.Entities;
using System.Data.Entity.ModelConfiguration;

namespace PrilaDex.FK.Api.DAL.Mappings
{
	/// <summary>
	/// Klasa mapująca obiekty CurrencyRate na tabelę CurrencyRates
	/// </summary>
	public class CurrencyRateMap : EntityTypeConfiguration<CurrencyRate>
	{
		/// <summary>
		/// Konstruktor klasy mapującej.
		/// </summary>
		public CurrencyRateMap()
		{
			ToTable("CurrencyRates", "FK");
			HasKey(t => t.Id);
			Property(r => r.Date).HasColumnName("Date").HasColumnType("datetime").IsRequired();
			// Precision 18 with scale 8 leaves ten digits before the point and eight after, e.g.
			// 4.12345678.
			Property(r => r.BuyingRate).HasPrecision(18, 8);
			Property(r => r.SellingRate).HasPrecision(18, 8);
			Property(r => r.AverageRate).HasPrecision(18, 8);
			// Queries still read the table directly; only writes go through these named FK
			// procedures.
			MapToStoredProcedures(c =>
			{
				c.Insert(p => p.HasName("CurrencyRate_Insert", "FK"));
				c.Update(p => p.HasName("CurrencyRate_Update", "FK"));
				c.Delete(p => p.HasName("CurrencyRate_Delete", "FK"));
			});
		}
	}
}
