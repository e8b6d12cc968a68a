namespace PrilaDex.FK.Api.DAL.Mappings
{
	using PrilaDex.FK.Api.DAL.Repositories.Dbos;
	using System.Data.Entity.ModelConfiguration;

	/// <summary>
	/// Klasa mapująca obiekty PrilaDex.FK.Api.DAL.Repositories.Dbos.FinancialYear na tabelę FROK
	/// </summary>
	public class FinancialYearMap : EntityTypeConfiguration<FinancialYear>
	{
		/// <summary>
		/// Konstruktor klasy mapującej
		/// </summary>
		public FinancialYearMap()
		{
			ToTable("FROK", "FK");
			// Key name rokId is the same identifier stored in the rokId column of TABEXC entries.
			HasKey(x => x.rokId);
			Property(x => x.Catalog).HasColumnName("katalog").HasMaxLength(13);
			Property(x => x.CostSchema).HasColumnName("koszty");
			Property(x => x.StartDate).HasColumnName("poczatek");
		}
	}
}
