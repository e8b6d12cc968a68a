/*
 * Checks that the Entity Framework contexts build their models and map entities to tables in the
 * FK schema. It does this by turning LINQ queries into SQL text without running them. It also
 * checks the composite keys of two entities and validates the AutoMapper configuration, projecting
 * documents to DocumentDTO in SQL.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using AutoMapper.QueryableExtensions;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.Dal;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Core
{
    public class ContextModelTests
    {
        public ContextModelTests()
        {
            TestSupport.UseOfflineSqlServer();
        }

        private static string Sql<T>(IQueryable<T> query)
        {
            // In Entity Framework 6, ToString on a query returns the generated SQL without running
            // it.
            return query.ToString();
        }

        [Fact]
        public void FkApiDbContext_BuildsModelAndTranslatesQueryToItsTable()
        {
            using (var context = new FkApiDbContext())
            {
                // Reaching MetadataWorkspace makes the context build its model, so a broken
                // mapping fails here.
                Assert.NotNull(((IObjectContextAdapter)context).ObjectContext.MetadataWorkspace);
                // The property Typ must translate to the column [typ] of [FK].[XT].
                var sql = Sql(context.XTs.Where(x => x.Typ == 3).OrderBy(x => x.Id));
                Assert.Contains("[FK].[XT]", sql);
                Assert.Contains("[typ]", sql);
            }
        }

        [Theory]
        [InlineData("LongText", "Id YearId")]
        [InlineData("PolaDekl", "ID Idx")]
        public void FkApiDbContext_KeysTheEntitiesOnAllTheirKeyColumns(string entity, string keys)
        {
            using (var context = new FkApiDbContext())
            {
                // Takes the conceptual-model entity type with this name; Single throws if there is
                // none or more than one.
                var type = ((IObjectContextAdapter)context).ObjectContext.MetadataWorkspace
                    .GetItems<System.Data.Entity.Core.Metadata.Edm.EntityType>(System.Data.Entity.Core.Metadata.Edm.DataSpace.CSpace).Single(t => t.Name == entity);
                // The key columns are joined in their declared order, for example LongText gives
                // "Id YearId".
                Assert.Equal(keys, string.Join(" ", type.KeyMembers.Select(m => m.Name)));
            }
        }

        [Fact]
        public void AccountancyDbContext_BuildsModelAndTranslatesQueryToItsTable()
        {
            using (var context = new AccountancyDbContext())
            {
                Assert.Contains("[FK].[CurrencyRates]", Sql(context.CurrencyRates.Where(r => r.Currency == "EUR")));
                Assert.Contains("[FK].[INIFILE]", Sql(context.ProfileStrings.Where(p => p.Section == "s")));
            }
        }

        [Fact]
        public void RmkDbContext_BuildsModelAndTranslatesQueryToItsTable()
        {
            using (var context = new RmkDbContext())
            {
                Assert.Contains("[FK].[RMK_BillingPlanAccounts]", Sql(context.BillingPlanAccountDbos.Where(a => a.Id > 0)));
            }
        }

        [Fact]
        public void MapperProfiles_AreValid_AndProjectDocumentsToSql()
        {
            // AssertConfigurationIsValid throws if any mapping leaves a destination member
            // unmapped.
            TestSupport.MapperConfiguration.AssertConfigurationIsValid();
            using (var context = new FkApiDbContext())
            {
                // ProjectTo puts the DocumentDTO projection into the query, so the Where on YearId
                // becomes SQL over [FK].[dokumenty].
                var sql = Sql(context.Documents.ProjectTo<DocumentDTO>(TestSupport.MapperConfiguration).Where(d => d.YearId == 5));
                Assert.Contains("[FK].[dokumenty]", sql);
            }
        }
    }
}
