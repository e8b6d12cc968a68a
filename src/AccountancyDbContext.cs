/*
 * An Entity Framework 6 context that exposes currency rates, currencies, users and profile strings
 * as DbSets. Their table mapping comes from four mapping classes that ConfigureMaping registers,
 * and OnModelCreating calls it when EF builds the model. The static constructor installs a null
 * initializer before any instance exists, so EF neither creates nor checks the database schema.
 */
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.DAL.Entities;

using System.Data.Entity;
using PrilaDex.Common.SQL.DAL;
using Mappings = PrilaDex.FK.Api.DAL.Mappings;

namespace PrilaDex.FK.Api.Dal
{
   public class AccountancyDbContext : BaseDbContext
	{
		static AccountancyDbContext()
		{
			System.Data.Entity.Database.SetInitializer<AccountancyDbContext>(new NullDatabaseInitializer<AccountancyDbContext>());
		}

		private static object _dbViewsCacheLock = new object();
		public static string ViewsCacheFilePath;

		public AccountancyDbContext() : base(null)
		{
		}

        public AccountancyDbContext(bool enlistConnection) : base(null)
        {
        }
		
		public DbSet<CurrencyRate> CurrencyRates { get; set; }

		public DbSet<Currency> Currencies { get; set; }

		public DbSet<UserInfo> Users { get; set; }

		public DbSet<ProfileString> ProfileStrings { get; set; }

		protected override void OnModelCreating(DbModelBuilder modelBuilder)
		{
			ConfigureMaping(modelBuilder);
		}

		/// <summary>
		/// This is public and static, so the same four mappings can be applied to any
		/// DbModelBuilder, not only to the one that EF passes to OnModelCreating.
		/// </summary>
		public static void ConfigureMaping(DbModelBuilder modelBuilder)
		{
            modelBuilder.Configurations.Add(new Mappings.CurrencyRateMap());
			modelBuilder.Configurations.Add(new Mappings.CurrencyMap());
            modelBuilder.Configurations.Add(new Mappings.UserInfoMap());
            modelBuilder.Configurations.Add(new Mappings.ProfileStringMap());
        }
	}
}
