/*
 * Tests how OSSProcedureRepository stores detailed data as attachments whose owner is
 * "OSSDetailedData_" followed by the GUID. The in-memory store records every owner type it is
 * asked about, so a test can prove that no lookup took place. The other two constructor arguments
 * are null, so these tests pass only if those paths never touch them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PrilaDex.Common.Business.Interfaces.Attachments;
using PrilaDex.Common.Business.Interfaces.Attachments.DTO;
using PrilaDex.FK.Api.DAL.Repositories;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Declarations
{
    public class OSSProcedureTests
    {
        /// <summary>The caller's attachment store, kept in memory.</summary>
        private class Attachments : IAttachmentsRepository
        {
            /// <summary>
            /// Each item pairs metadata with content; lookups match on both OwnerType and OwnerId.
            /// </summary>
            public readonly List<(AttachmentMetadata Meta, byte[] Content)> Items = new List<(AttachmentMetadata, byte[])>();
            public readonly List<string> Owners = new List<string>();

            public IEnumerable<AttachmentMetadata> GetAttachmentsByOwner(string ownerType, int ownerId)
            {
                // Recorded before filtering, so even a lookup that finds nothing is counted.
                Owners.Add(ownerType);
                return Items.Where(i => i.Meta.OwnerType == ownerType && i.Meta.OwnerId == ownerId).Select(i => i.Meta).ToList();
            }

            public byte[] GetAttachmentContent(int attachmentId)
            {
                return Items.Single(i => i.Meta.Id == attachmentId).Content;
            }

            public void CreateAttachment(AttachmentMetadata attachment, byte[] content)
            {
                Items.Add((attachment, content));
            }

            public void DeleteAttachment(int attachmentId)
            {
                Items.RemoveAll(i => i.Meta.Id == attachmentId);
            }
        }

        private static readonly Guid Guid = new Guid("6f1c2a4e-0000-4000-8000-000000000001");

        private static Attachments Store(params (int Id, string Text)[] items)
        {
            var store = new Attachments();
            foreach (var (id, text) in items)
            {
                // All items share one owner with OwnerId 0, and each text is stored as UTF-8
                // bytes.
                store.Items.Add((new AttachmentMetadata { Id = id, OwnerType = "OSSDetailedData_" + Guid, OwnerId = 0 }, Encoding.UTF8.GetBytes(text)));
            }
            return store;
        }

        [Fact]
        public void DetailedData_IsTheLatestAttachmentOfTheGuid()
        {
            // The items are added out of Id order, and the highest Id, 8, is the one read back,
            // not the last one added. The non-ASCII characters show the text survives the round
            // trip.
            var store = Store((3, "<old/>"), (8, "<ostatnie ąę/>"), (5, "<mid/>"));

            Assert.Equal("<ostatnie ąę/>", new OSSProcedureRepository(null, store, null).ReadOSSDetailedData(Guid));
            // A GUID with no attachments reads as an empty string, not as null.
            Assert.Equal("", new OSSProcedureRepository(null, store, null).ReadOSSDetailedData(Guid.NewGuid()));
        }

        [Fact]
        public void DeletingDetailedData_RemovesOnlyTheLatestAttachment()
        {
            var store = Store((3, "a"), (8, "b"));

            // Of Ids 3 and 8, only 8 is deleted.
            new OSSProcedureRepository(null, store, null).DeleteOSSDetailData(Guid);

            Assert.Equal(3, Assert.Single(store.Items).Meta.Id);
        }

        [Fact]
        public void EmptyGuid_ReadsAndDeletesNothing()
        {
            var store = Store((3, "a"));
            var repository = new OSSProcedureRepository(null, store, null);

            // Guid.Empty is answered before the store is asked: no owner lookup is recorded and
            // the item stays in place.
            Assert.Equal("", repository.ReadOSSDetailedData(Guid.Empty));
            repository.DeleteOSSDetailData(Guid.Empty);

            Assert.Empty(store.Owners);
            Assert.Single(store.Items);
        }

        [Fact]
        public void CalculatingWithAZeroRate_GivesEmptyData_WithoutTheDatabaseOrAnAttachment()
        {
            var store = Store();
            // USD has a zero rate, so the result is empty before the null database argument or the
            // store is used.
            var rates = new Dictionary<string, double> { { "EUR", 4.3 }, { "USD", 0 } };

            Assert.Equal("", new OSSProcedureRepository(null, store, null).CalculateOSSDetailedData(1, 2, 2024, rates, Guid));
            Assert.Empty(store.Owners);
        }
    }
}
