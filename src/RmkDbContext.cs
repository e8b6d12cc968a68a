/*
 * Gives Entity Framework 6 query access to the billing-plan tables and views through its DbSet
 * properties. The static constructor switches off database initialization before any instance
 * exists. Each instance constructor then applies the command timeout. Entity Framework builds the
 * model through OnModelCreating, which registers the mapping classes for the entity types.
 */
using System.Data.Entity;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.FK.Api.DAL.Mappings;
using PrilaDex.FK.Api.BusinessLayer.Entities;

using PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO;

namespace PrilaDex.FK.Api.DAL
{
    public class RmkDbContext : BaseDbContext
    {
        /// <summary>
        /// Runs once before the type is first used. NullDatabaseInitializer makes Entity Framework
        /// skip creating, checking or migrating the database, so the context works against an
        /// existing schema, and a mismatch between model and schema shows up only when a query
        /// runs.
        /// </summary>
        static RmkDbContext()
        {
            System.Data.Entity.Database.SetInitializer(new NullDatabaseInitializer<RmkDbContext>());
        }

        public DbSet<RMK_BillingPlanAccount> BillingPlanAccountDbos { get; set; }

        public DbSet<BillingPlanCreationDocDbo> BillingPlanCreationDocDbos { get; set; }
        
        public DbSet<BillingPlanCreationDocWithAccountDbo> BillingPlanCreationDocWithAccountDbos { get; set; }
        
        public DbSet<BillingPlanPreviewDocDbo> BillingPlanPreviewDocDbos { get; set; }
        
        public DbSet<RMK_BillingPlanPreviewInstallmentDbo> BillingPlanPreviewInstallmentDbos { get; set; }
        
        public DbSet<BillingPlanInstallmentPeriodItemDbo> BillingPlanInstallmentPeriodItemDbos { get; set; }
        public DbSet<RMK_BillingPlanInstallmentPeriodItemWithoutCreationDocumentDbo> BillingPlanInstallmentPeriodItemWithoutCreationDocumentDbos { get; set; }
        public DbSet<RMK_BillingPlanInstallmentAdditionalAccountDbo> BillingPlanInstallmentAdditionalAccountDbos { get; set; }
        public DbSet<RMK_BillingPlanPreviewInstallmentWithoutCreationDocDbo> BillingPlanPreviewInstallmentWithoutCreationDocDbos { get; set; }
        public DbSet<BillingPlanPreviewWithoutCreationDocDbo> BillingPlanPreviewsWithoutCreationDocDbos { get; set; }

        public DbSet<BillingPlanCreationShowAllAccountsDbo> BillingPlanCreationShowAllAccountsDbos { get; set; }
        

        /// <summary>
        /// The inherited SetExecuteCommandTimeout is called after the base constructor has
        /// finished, so the setting is in place on each new instance before it issues any query.
        /// </summary>
        public RmkDbContext()
                : base()
        {
            SetExecuteCommandTimeout();
        }

        /// <summary>
        /// Entity Framework calls this once per context type while it builds the model, then caches
        /// that model, so later instances do not run it again.
        /// </summary>
        protected override void OnModelCreating(System.Data.Entity.DbModelBuilder modelBuilder)
        {
            ConfigureMaping(modelBuilder);
        }

        private void ConfigureMaping(System.Data.Entity.DbModelBuilder modelBuilder)
        {
            // An entity type exposed by a DbSet but with no map registered here is still mapped by
            // Entity Framework conventions, so a new DbSet normally needs its map added to this
            // list as well.
            modelBuilder.Configurations.Add(new RMK_BillingPlanAccountMap());
            modelBuilder.Configurations.Add(new BillingPlanCreationDocMap());
            modelBuilder.Configurations.Add(new BillingPlanCreationDocWithAccountMap());

            modelBuilder.Configurations.Add(new BillingPlanPreviewDocMap());
            modelBuilder.Configurations.Add(new RMK_BillingPlanPreviewInstallmentMap());
            modelBuilder.Configurations.Add(new BillingPlanInstallmentPeriodItemMap());
            modelBuilder.Configurations.Add(new RMK_BillingPlanInstallmentPeriodItemWithoutCreationDocumentMap());
            modelBuilder.Configurations.Add(new RMK_BillingPlanInstallmentAdditionalAccountDbosMap());
            modelBuilder.Configurations.Add(new RMK_BillingPlanPreviewInstallmentWithoutCreationDocMap());
            modelBuilder.Configurations.Add(new RMK_BillingPlanPreviewWithoutCreationDocMap());            
            modelBuilder.Configurations.Add(new BillingPlanShowAllAccountsMap());

        }
    }
}
