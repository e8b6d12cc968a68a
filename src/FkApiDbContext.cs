/*
 * Defines the Entity Framework 6 context through which the API reaches its accounting,
 * declaration, VAT register, document and tax office tables. A static constructor sets
 * process-wide options once, before the first context is built. The DbSet properties expose
 * queryable, change-tracked sets. When EF first builds the model, OnModelCreating hands the model
 * builder to ConfigureMapping, which registers one EntityTypeConfiguration per entity so that
 * table names, keys and column rules come from the mapping classes.
 */
namespace PrilaDex.FK.Api.DAL
{
    using PrilaDex.Common.SQL.DAL;
    using PrilaDex.Common.Business.Interfaces.TaxOffices.DTO;
    using PrilaDex.FK.Api.BusinessLayer.Entities;
    using PrilaDex.FK.Api.DAL.Entities;
    using PrilaDex.FK.Api.DAL.Mappings;
    using PrilaDex.FK.Api.DAL.Repositories.Dbos;
    using PrilaDex.FK.Api.Interfaces.DTO;
    using System.Data.Entity;
    using Z.EntityFramework.Extensions;

    public class FkApiDbContext : UserDbContext
    {
        /// <summary>
        /// Runs once per AppDomain, before the first instance is created, so both settings are in
        /// place before any context builds its model or runs a query.
        /// </summary>
        static FkApiDbContext()
        {
            // The null initializer stops EF from creating, migrating or checking the database
            // against the model on first use. The schema must already exist, and a mismatch shows
            // up only as failing queries or commands.
            Database.SetInitializer<FkApiDbContext>(new NullDatabaseInitializer<FkApiDbContext>());
            // Sets a static flag on Z.EntityFramework.Extensions, so it applies to every context
            // in the process, not only this one.
            EntityFrameworkManager.IsCommunity = true;
        }

        /// <summary>
        /// Construction is left entirely to the parameterless UserDbContext constructor; nothing is
        /// added here.
        /// </summary>
        public FkApiDbContext() : base()
        {
        }

        /// <summary>
        /// Each DbSet below takes its table and column setup from the matching configuration
        /// registered in ConfigureMapping. An entity exposed here without a registered
        /// configuration would be mapped by EF naming conventions instead.
        /// </summary>
        public DbSet<AccountsPlanDTO> AccountsPlan { get; set; }

        public DbSet<FinancialYear> FinancialYears { get; set; }

        public DbSet<EUExportLimit> EUExportLimits { get; set; }

        public DbSet<EDPEntryDTO> EDPEntries { get; set; }

        public DbSet<Zapisy> AccountingRecords { get; set; }

        public DbSet<DeclarationDTO> Declarations { get; set; }
        public DbSet<LongText> LongTexts { get; set; }

        public DbSet<Dekl> Dekls { get; set; }
        public DbSet<DeklZes> DeklZess { get; set; }
        public DbSet<PolaDekl> PolaDekls { get; set; }
        public DbSet<PolaZes> PolaZess { get; set; }
        public DbSet<DeclarationsJPKStatus> DeclarationsJPKStatuses { get; set; }
        public DbSet<DeclarationsEStatus> DeclarationsEStatuses { get; set; }

        public DbSet<Dokumenty> Documents { get; set; }
        public DbSet<XT> XTs { get; set; }
        public DbSet<ZnacznikiKonta> ZnacznikiKont { get; set; }
        public DbSet<ZnacznikiKontaExt> ZnacznikiKontExt { get; set; }
        public DbSet<Uklady> Uklady { get; set; }

        public DbSet<CechyDokumentu> DocumentFeatures { get; set; }
        public DbSet<RejestryVat> VatRegisters { get; set; }
        public DbSet<DefinicjeDokumentow> DocumentDefinitions { get; set; }
        public DbSet<KontrahenciJednorazowi> OneTimeContractors { get; set; }
        public DbSet<UslugiKursyRejestruVat> VatRegisterServicesAndExchangeRates { get; set; }
        public DbSet<DaneKontrahenta> ContractorData { get; set; }
        public DbSet<DefinicjeRejestrowVat> VatRegisterDefinitions { get; set; }
        public DbSet<Urzad_sk> Urzedy { get; set; }
        public DbSet<TelemetryTaskDTO> TelemetryTasks { get; set; }
        public DbSet<NazwaWzorcaLubZnacznika> TemplateOrTagNames { get; set; }
        public DbSet<AccountingTurnoversBOOR_Records> AccountingTurnoversBoorRecords { get; set; }
        public DbSet<AccountingTurnoversBOOR_Accounts> AccountingTurnoversBoorAccounts { get; set; }
        public DbSet<AccountingTurnoversBOOR_Transactions> AccountingTurnoversBoorTransactions { get; set; }
        public DbSet<AccountsEntity> Accounts { get; set; }
        public DbSet<RecordsForTurnovers> RecordsForTurnovers { get; set; }
        public DbSet<UniqueValidRecordAccountNumber> UniqueValidRecordAccountNumbers { get; set; }
        public DbSet<UstawieniaRozliczenVat> VatSettlementSettings { get; set; }
        public DbSet<KsefWzorceUzgodnienia> KsefReconciliationTemplates { get; set; }
        public DbSet<CechyZapisu> CechyZapisu { get; set; }
        public DbSet<TypyCech> TypyCech { get; set; }

        #region Mapping

        /// <summary>
        /// EF calls this once per context type when the model is first built and then caches the
        /// model. Mapping changes therefore apply to the whole process rather than to each new
        /// instance.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            this.ConfigureMapping(modelBuilder);
        }

        /// <summary>
        /// Several of the configurations registered here, such as DaneRpdMap, TaxOfficeShortMap,
        /// ProfilImportuMap, ImportLogMap and UzgodnienieImportuMap, have no DbSet on this class.
        /// Registering them still adds their entity types to the model, so they stay reachable
        /// through Set&lt;T&gt;() or navigation properties.
        /// </summary>
        private void ConfigureMapping(DbModelBuilder modelBuilder)
        {
            modelBuilder.Configurations.Add(new AccountsPlanDTOMap());
            modelBuilder.Configurations.Add(new FinancialYearMap());
            modelBuilder.Configurations.Add(new EUExportLimitMap());
            modelBuilder.Configurations.Add(new EDPEntriesMap());
            modelBuilder.Configurations.Add(new AccountingRecordsMap());
            modelBuilder.Configurations.Add(new DeclarationDTOMap());
            modelBuilder.Configurations.Add(new LongTextMap());
            modelBuilder.Configurations.Add(new DeklMap());
            modelBuilder.Configurations.Add(new DeklZesMap());
            modelBuilder.Configurations.Add(new PolaDeklMap());
            modelBuilder.Configurations.Add(new PolaZesMap());
            modelBuilder.Configurations.Add(new DeclarationsEStatusMap());
            modelBuilder.Configurations.Add(new DeclarationsJPKStatusMap());
            modelBuilder.Configurations.Add(new DocumentsMap());
            modelBuilder.Configurations.Add(new XTMap());
            modelBuilder.Configurations.Add(new DocumentFeaturesMap());
            modelBuilder.Configurations.Add(new VatRegisterMap());
            modelBuilder.Configurations.Add(new DocumentDefinitionMap());
            modelBuilder.Configurations.Add(new OneTimeContractorMap());
            modelBuilder.Configurations.Add(new ZnacznikiKontaMap());
            modelBuilder.Configurations.Add(new ZnacznikiKontaExtMap());
            modelBuilder.Configurations.Add(new UkladyMap());
            modelBuilder.Configurations.Add(new VatRegisterServiceAndExchangeRateMap());
            modelBuilder.Configurations.Add(new ContractorDataMap());
            modelBuilder.Configurations.Add(new VatRegisterDefinitionMap());
            modelBuilder.Configurations.Add(new DaneRpdMap());
            modelBuilder.Configurations.Add(new Urzad_skMap());
            modelBuilder.Configurations.Add(new TaxOfficeShortMap());
            modelBuilder.Configurations.Add(new TelemetryTaskMap());
            modelBuilder.Configurations.Add(new TemplateOrTagNameMap());
            modelBuilder.Configurations.Add(new ProfilImportuMap());
            modelBuilder.Configurations.Add(new ImportLogMap());
            modelBuilder.Configurations.Add(new UzgodnienieImportuMap());
            modelBuilder.Configurations.Add(new AccountingTurnoversBOOR_AccountsMaps());
            modelBuilder.Configurations.Add(new AccountingTurnoversBOOR_RecordsMaps());
            modelBuilder.Configurations.Add(new AccountingTurnoversBOOR_TransactionsMaps());
            modelBuilder.Configurations.Add(new RecordsForTurnoversMaps());
            modelBuilder.Configurations.Add(new AccountsEntityMaps());
            modelBuilder.Configurations.Add(new UstawieniaRozliczenVatMap());
            modelBuilder.Configurations.Add(new KsefReconciliationTemplateMap());
            modelBuilder.Configurations.Add(new UniqueValidRecordAccountNumberMap());
            modelBuilder.Configurations.Add(new CechyZapisuMap());
            // A new entity needs both a way to query it (a DbSet or Set<T>()) and a configuration
            // added in this list. Otherwise EF maps it by convention or leaves it out of the
            // model.
            modelBuilder.Configurations.Add(new TypyCechMap());
        }

        #endregion Mapping
    }
}
