/*
 * Tests the document-side repositories under the offline SQL Server setting. EF projections are
 * turned into SQL text with ToString and checked for their table and column names. Calls that do
 * reach the database are expected to fail with EntityException, which shows the call got that far.
 * The file also checks empty-input shortcuts, how errors are logged and rethrown, the sale and
 * purchase mapping of document definitions, and the parameters sent through FakeServer when a VAT
 * register row is created.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.Linq;
using System.Transactions;
using AutoMapper.QueryableExtensions;
using Lorvomex.PL.Common.eArchive.DTO;
using Microsoft.Extensions.Logging.Abstractions;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.DAL.Repositories;
using PrilaDex.FK.Api.Interfaces.Models;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Documents
{
    public class DocumentsTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with the offline setting
        /// in place.
        /// </summary>
        public DocumentsTests()
        {
            TestSupport.UseOfflineSqlServer();
        }

        [Fact]
        public void Projections_OfDocumentsRegistersAndDefinitions_ReadTheirTablesColumnsInSql()
        {
            var config = TestSupport.MapperConfiguration;
            using (var db = new FkApiDbContext())
            {
                // ToString on the EF query gives its SQL text without running it, so these checks
                // see which table and columns a projection reads. Wzorzec is cast to int in SQL to
                // fill the DTO's int property.
                var documents = db.Documents.AsNoTracking().Where(d => d.GuidEarch == Guid.Empty).ProjectTo<DocumentDTO>(config).ToString();
                Assert.Contains("FROM [FK].[dokumenty]", documents);
                Assert.Contains("CAST( [Extent1].[Wzorzec] AS int)", documents);
                Assert.Contains("[Extent1].[NumerKsef]", documents);
                Assert.Contains("[Extent1].[DanekhSprzedawcaLubNabywca]", documents);

                Assert.Contains("FROM [FK].[cechy_dok]", db.DocumentFeatures.AsNoTracking().ProjectTo<DocumentFeaturesDTO>(config).ToString());
                Assert.Contains("[Extent1].[Kontrahent]", db.ContractorData.AsNoTracking().ProjectTo<DocumentContractorDataDTO>(config).ToString());

                var definitions = db.DocumentDefinitions.AsNoTracking().Where(d => d.RokId == 3 && d.DAktywny == 1).ProjectTo<DocumentDefinitionDTO>(config).ToString();
                Assert.Contains("FROM [FK].[def_dok]", definitions);
                // DZs is cast to int in SQL in the same way for the definitions projection.
                Assert.Contains("CAST( [Extent1].[DZs] AS int)", definitions);

                var registers = db.VatRegisters.AsNoTracking().ProjectTo<VatRegisterDTO>(config).ToString();
                Assert.Contains("FROM [FK].[rejVat]", registers);
                Assert.Contains("[Extent1].[korektaOSS]", registers);
                // The int DTO properties for srTrwale and TypKursu are also filled by a CAST in
                // SQL.
                Assert.Contains("CAST( [Extent1].[srTrwale] AS int)", db.VatRegisterDefinitions.AsNoTracking().Where(x => x.Zablok == 0).ProjectTo<VatRegisterDefinitionDTO>(config).ToString());
                Assert.Contains("CAST( [Extent1].[TypKursu] AS int)", db.VatRegisterServicesAndExchangeRates.AsNoTracking().ProjectTo<VatRegisterServiceAndExchangeRateDTO>(config).ToString());

                // A settlement setting belongs to the year that starts on its date.
                var settings = db.VatSettlementSettings.AsNoTracking()
                    .Join(db.FinancialYears, vs => vs.Data, fy => fy.StartDate, (vs, fy) => new { vs, fy })
                    .Where(x => x.fy.rokId == 3)
                    .Select(x => x.vs)
                    .ProjectTo<VatSettlementSettingDTO>(config).ToString();
                // The join has to pair the setting's data column with the year's poczatek column
                // in the generated SQL.
                Assert.Contains("INNER JOIN [FK].[FROK] AS [Extent2] ON [Extent1].[data] = [Extent2].[poczatek]", settings);
            }
        }

        [Fact]
        public void KSeFDataUpdate_WithNoInvoices_SkipsTheDatabase_AndOtherwiseCallsIt()
        {
            var repository = new DocumentRepository(TestSupport.MapperFactory, NullLogger<DocumentRepository>.Instance);

            // An empty list returns null before any database call. A single invoice reaches the
            // offline database and fails there with EntityException, which shows the call was
            // made.
            Assert.Null(repository.UpdateKSeFDataAndJpkV7Attributes(new List<KSeFNumberAndDate>()));
            Assert.ThrowsAny<EntityException>(() => repository.UpdateKSeFDataAndJpkV7Attributes(new[] { new KSeFNumberAndDate { EArchiveId = Guid.NewGuid(), KsefNumber = "1-2", KsefDate = DateTime.Today } }));
        }

        [Fact]
        public void EArchiveGuidUpdate_Failing_IsLoggedAndRethrownWithItsCause()
        {
            var log = new ErrorLog<DocumentRepository>();
            var repository = new DocumentRepository(TestSupport.MapperFactory, log);

            // Two pairs with the same KSeF number are sent, and the database call fails.
            var error = Assert.Throws<InvalidOperationException>(() => repository.UpdateGuidEarchInDocuments(new[] { ("1-2", Guid.NewGuid()), ("1-2", Guid.NewGuid()) }));

            // The failure comes back wrapped in an InvalidOperationException whose message repeats
            // the cause's message after the method name. The exception that was logged is the
            // cause itself, logged once.
            Assert.IsAssignableFrom<EntityException>(error.InnerException);
            Assert.Equal("Błąd w UpdateGuidEarchInDocuments: " + error.InnerException.Message, error.Message);
            Assert.Same(error.InnerException, Assert.Single(log.Errors).Error);
        }

        [Fact]
        public void BookingTemplatesForKeys_NoKeysGiveNoneWithoutQuerying_AndMissingKeysAreLoggedAndRethrown()
        {
            var log = new ErrorLog<BookingTemplateRepository>();
            var repository = new BookingTemplateRepository(TestSupport.MapperFactory, log);
            var none = new List<(string, InvoiceBoundEnumType, RodzajFaktury)>();

            // Empty keys give empty results and log nothing. Any query would fail against the
            // offline database, so this also shows that no query runs.
            Assert.Empty(repository.ReadTemplateIdsAndNames(none));
            Assert.Empty(repository.ReadReconciliatedTemplates(none));
            Assert.Empty(log.Errors);

            // Null keys throw ArgumentNullException, which is logged and then rethrown unchanged:
            // the thrown exception is the logged one, unlike the wrapping in DocumentRepository.
            var error = Assert.Throws<ArgumentNullException>(() => repository.ReadTemplateIdsAndNames(null));
            Assert.Throws<ArgumentNullException>(() => repository.ReadReconciliatedTemplates(null));
            // Each of the two failing calls logs one error.
            Assert.Equal(2, log.Errors.Count);
            Assert.Same(error, log.Errors[0].Error);
            Assert.Equal("Błąd w ReadTemplateIdsAndNames: " + error.Message, log.Errors[0].Text);
        }

        [Fact]
        public void DocumentDefinition_SalesCodeIsSale_PurchaseCodeIsPurchase()
        {
            var mapper = TestSupport.MapperFactory.Get();

            // A DZs of 1 maps to Sale and a DZs of 2 maps to Purchase.
            Assert.Equal(RegisterType.Sale, mapper.Map<DocumentDefinitionDTO>(new DefinicjeDokumentow { DZs = 1 }).RegisterType);
            Assert.Equal(RegisterType.Purchase, mapper.Map<DocumentDefinitionDTO>(new DefinicjeDokumentow { DZs = 2 }).RegisterType);
        }

        [Fact]
        public void NewVatRegisterRow_SendsItsMarkersUnderTheirOwnParameters_AndReturnsTheNewId()
        {
            var row = new VatRegisterDTO { NonAssignedPeriodMarker = 2, AccruedRegisterMarker = 1 };

            // The stand-in server starts no transaction of its own, so the command runs in an ambient one.
            using (new TransactionScope())
            using (var server = FakeServer.Start())
            {
                // The fake server hands back 17 as the command's output value, and
                // CreateVatRegister returns it as the new id.
                server.Output = 17;
                Assert.Equal(17, new VatRegisterRepository(TestSupport.MapperFactory).CreateVatRegister(row));

                // Exactly one command is sent.
                var parameters = server.Commands.Single().Parameters;
                // Each marker travels as a short under its own parameter: NonAssignedPeriodMarker
                // as @vatOczek and AccruedRegisterMarker as @nienaliczany, so swapping them would
                // fail here.
                Assert.Equal((short)2, parameters["@vatOczek"]);
                Assert.Equal((short)1, parameters["@nienaliczany"]);
            }
        }
    }
}
