/*
 * Tests how KSeFCardIndexLocalDataRepository fills local FK data into KSeF card-index rows. It
 * looks up, in batches, the booking template bound to each invoice's other party, invoice kind and
 * type, and it reports whether any row changed. It also relinks the documents of invoices marked
 * for deletion by their KSeF number. The doubles record each template lookup and GUID update. Rows
 * that need a document lookup go to the offline database and fail with EntityException, which
 * shows which rows take that path.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.Linq;
using System.Threading;
using Lorvomex.Business.Cloud.Interfaces.DTO;
using Lorvomex.Business.Cloud.Interfaces.Enums;
using Lorvomex.PL.Common.eArchive.DTO;
using PrilaDex.FK.Api.DAL.Repositories;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Documents
{
    public class KSeFCardIndexLocalDataTests
    {
        /// <summary>
        /// Every invoice and every template key in these tests uses this invoice type.
        /// </summary>
        private const RodzajFaktury Vat = 0;

        /// <summary>
        /// xUnit creates a new instance for each test, so these doubles start fresh every time and
        /// bindings and records never carry over.
        /// </summary>
        private readonly BoundTemplates _templates = new BoundTemplates();
        private readonly GuidDocuments _documents = new GuidDocuments();
        private readonly ErrorLog<KSeFCardIndexLocalDataRepository> _log = new ErrorLog<KSeFCardIndexLocalDataRepository>();

        public KSeFCardIndexLocalDataTests()
        {
            TestSupport.UseOfflineSqlServer();
        }

        private KSeFCardIndexLocalDataRepository Repository()
        {
            // The first constructor argument is null, and each call builds a new repository over
            // the same doubles.
            return new KSeFCardIndexLocalDataRepository(null, _templates, _documents, _log);
        }

        /// <summary>An invoice that FK has registered already, so only its template is applied.</summary>
        private static KSeFCardIndexDTO Registered(InvoiceBoundEnumType bound, string seller, string buyer, int? templateId = null, string templateName = null)
        {
            // The FK download bit and a registration number keep the row off the document-lookup
            // path tested below. TemplateId and TemplateName set what the row holds before the
            // run.
            return new KSeFCardIndexDTO
            {
                Guid = Guid.NewGuid(), InvoiceBound = bound, InvoiceType = Vat, SellerNip = seller, BuyerNip = buyer,
                RegistrationNumber = "FZ 1/2024", DownloadedByModulesBits = (int)KSeFDownloadProgress.FK,
                TemplateId = templateId, TemplateName = templateName,
            };
        }

        [Fact]
        public void ApplyLocalData_GivesEachInvoiceTheTemplateBoundToItsOtherPartyKindAndType()
        {
            _templates.Bound[("111", InvoiceBoundEnumType.Inbound, Vat)] = (5, "FZ zakup");
            _templates.Bound[("222", InvoiceBoundEnumType.Outbound, Vat)] = (6, "FS sprzedaż");
            // The purchase has no template yet and takes template 5; the sale holds 3 "old" and is
            // changed to 6.
            var purchase = Registered(InvoiceBoundEnumType.Inbound, "111", "999");
            var sale = Registered(InvoiceBoundEnumType.Outbound, "999", "222", 3, "old");
            // Seller 333 has no binding, so its template 9 "gone" is cleared to null.
            var unbound = Registered(InvoiceBoundEnumType.Inbound, "333", "999", 9, "gone");
            // agreeing already holds the bound template. otherCase differs only in the letter case
            // of the name and ends up with the bound name as written.
            var agreeing = Registered(InvoiceBoundEnumType.Inbound, "111", "888", 5, "FZ zakup");
            var otherCase = Registered(InvoiceBoundEnumType.Inbound, "111", "888", 5, "fz ZAKUP");
            var rows = new[] { purchase, sale, unbound, agreeing, otherCase };

            // The result is true because at least one row changed.
            Assert.True(Repository().ApplyLocalData(rows, CancellationToken.None));

            // One lookup, each key once: the seller's NIP on a purchase, the buyer's on a sale.
            Assert.Equal(new[] { ("111", InvoiceBoundEnumType.Inbound, Vat), ("222", InvoiceBoundEnumType.Outbound, Vat), ("333", InvoiceBoundEnumType.Inbound, Vat) }, Assert.Single(_templates.Asked));
            Assert.Equal((5, "FZ zakup"), (purchase.TemplateId.Value, purchase.TemplateName));
            Assert.Equal((6, "FS sprzedaż"), (sale.TemplateId.Value, sale.TemplateName));
            Assert.Null(unbound.TemplateId);
            Assert.Null(unbound.TemplateName);
            Assert.Equal("FZ zakup", otherCase.TemplateName);
            // Applying templates leaves registration numbers alone.
            Assert.All(rows, r => Assert.Equal("FZ 1/2024", r.RegistrationNumber));

            // Once every row agrees with its binding, nothing changes.
            Assert.False(Repository().ApplyLocalData(rows, CancellationToken.None));
        }

        [Fact]
        public void ApplyLocalData_LooksTemplatesUpInPacksOf2000Invoices()
        {
            // Builds 2001 invoices with distinct seller NIPs and no bindings.
            var rows = Enumerable.Range(0, 2001).Select(i => Registered(InvoiceBoundEnumType.Inbound, i.ToString(), "999")).ToList();

            // Nothing is bound, so nothing changes and the result is false.
            Assert.False(Repository().ApplyLocalData(rows, CancellationToken.None));

            // The lookup is split into a batch of 2000 keys and a batch of 1.
            Assert.Equal(new[] { 2000, 1 }, _templates.Asked.Select(keys => keys.Count));
        }

        [Fact]
        public void NoInvoicesOrACancelledRun_ChangeNothing()
        {
            _templates.Bound[("111", InvoiceBoundEnumType.Inbound, Vat)] = (5, "FZ zakup");
            var row = Registered(InvoiceBoundEnumType.Inbound, "111", "999");
            var repository = Repository();

            // Null or empty input returns false, and UpdateLocalData returns an empty list.
            Assert.False(repository.ApplyLocalData(null, CancellationToken.None));
            Assert.False(repository.ApplyLocalData(new KSeFCardIndexDTO[0], CancellationToken.None));
            Assert.False(repository.RefreshRegistrationNumbers(null));
            Assert.False(repository.RefreshRegistrationNumbers(new KSeFCardIndexDTO[0]));
            Assert.Empty(repository.UpdateLocalData(null));

            // An already-cancelled token stops the run before any template is applied, even though
            // this row has a binding.
            Assert.False(repository.ApplyLocalData(new[] { row }, new CancellationToken(true)));
            Assert.Null(row.TemplateId);
        }

        [Fact]
        public void ApplyLocalData_LooksForTheDocumentOfInvoicesWithoutANumber_NotSeenByFk_OrMarkedToDelete()
        {
            // Each of these three rows on its own sends the repository to the database for its
            // document, and the offline database answers with EntityException.
            var noNumber = Registered(InvoiceBoundEnumType.Inbound, "111", "999");
            noNumber.RegistrationNumber = null;
            var notSeenByFk = Registered(InvoiceBoundEnumType.Inbound, "111", "999");
            notSeenByFk.DownloadedByModulesBits = 0;
            var toDelete = Registered(InvoiceBoundEnumType.Inbound, "111", "999");
            toDelete.LocalFlags = KSeFCardIndexDTOLocalFlags.ToDelete;

            foreach (var row in new[] { noNumber, notSeenByFk, toDelete })
            {
                Assert.ThrowsAny<EntityException>(() => Repository().ApplyLocalData(new[] { row }, CancellationToken.None));
            }
        }

        [Fact]
        public void UpdateLocalData_RelinksTheDocumentsOfInvoicesMarkedToDelete_ByKSeFNumber()
        {
            var marked = Registered(InvoiceBoundEnumType.Inbound, "111", "999");
            marked.LocalFlags = KSeFCardIndexDTOLocalFlags.ToDelete;
            marked.DocumentNumberKSeF = "111-20240101-ABC";
            var kept = Registered(InvoiceBoundEnumType.Inbound, "111", "999");

            // Only the row marked ToDelete is relinked. Its GUID is returned, and its KSeF number
            // and GUID go to the document repository as one list.
            Assert.Equal(new[] { marked.Guid }, Repository().UpdateLocalData(new[] { marked, kept }));
            Assert.Equal(new[] { ("111-20240101-ABC", marked.Guid) }, _documents.Given);

            _documents.Given = null;
            // With no marked rows, the result is empty and the document repository is not called
            // at all.
            Assert.Empty(Repository().UpdateLocalData(new[] { kept }));
            Assert.Null(_documents.Given);
        }

        [Fact]
        public void UpdateLocalData_Failing_IsLoggedWithAllMessagesAndRethrownWithItsCause()
        {
            var marked = Registered(InvoiceBoundEnumType.Inbound, "111", "999");
            marked.LocalFlags = KSeFCardIndexDTOLocalFlags.ToDelete;
            _documents.Failure = new InvalidOperationException("outer", new TimeoutException("inner"));

            // The failure is rethrown as a new InvalidOperationException that carries only the
            // method name, with the original exception as its inner exception.
            var error = Assert.Throws<InvalidOperationException>(() => Repository().UpdateLocalData(new[] { marked }));

            Assert.Equal("Błąd w UpdateLocalData", error.Message);
            Assert.Same(_documents.Failure, error.InnerException);
            // The single log entry joins the messages of the failure and of its inner exception
            // with spaces, after the method name.
            Assert.Equal("Błąd w UpdateLocalData: outer inner", Assert.Single(_log.Errors).Text);
        }
    }
}
