/*
 * Checks the repositories whose content is fixed in code. Cities come from one shared three-item
 * list and refuse changes, and the contacts-in-documents lookup finds nothing. Module settings
 * return constant values, and NIP searches drop hyphens before the text reaches the SQL parameter.
 * Only the NIP test needs a database; there FakeServer records each command and its parameters
 * instead of running it.
 */
using System;
using System.Linq;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.FK.Api.DAL.Repositories;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Dictionaries
{
    public class DictionaryRepositoriesTests
    {
        [Fact]
        public void Cities_AreReadFromTheSharedListById_AndCannotBeChanged()
        {
            var cities = new CityRepository();

            Assert.Equal("Klewki", cities.ReadById(2).Title);
            // Two separate repositories return the very same list object, so the list is shared
            // and not built per instance.
            Assert.Same(cities.ReadAll(), new CityRepository().ReadAll());
            Assert.Equal(new[] { 1, 2, 3 }, cities.ReadAll().ConvertAll(c => c.Id));
            // The ids are 1, 2 and 3 in that order; an id outside them throws instead of returning
            // null.
            Assert.Throws<InvalidOperationException>(() => cities.ReadById(4));
            // Every write operation throws, so the list cannot be changed through the repository.
            Assert.Throws<NotImplementedException>(() => cities.Update(cities.ReadById(1)));
            Assert.Throws<NotImplementedException>(() => cities.Delete(cities.ReadById(1)));
            Assert.Throws<NotImplementedException>(() => cities.DeleteByID(1));
        }

        [Fact]
        public void ContactsUsedInDocuments_AreNone_AndDeleteFailsGiveNoMessages()
        {
            var contacts = new ContactsDocumentUseRepository();
            var ids = new[] { 1, 2 };

            Assert.Empty(contacts.GetContactIdsUsedInDocuments(ids));
            // The single-message form gives an empty string, not null, when no contact blocks
            // deletion.
            Assert.Equal(string.Empty, contacts.GetContactDeleteFailMessage(ids));
            Assert.Empty(contacts.GetContactDeleteFailMessages(ids));
        }

        [Fact]
        public void ModuleSettings_AreApiIntegrationWithoutAutoSynchronization_AndNoContractorDefaults()
        {
            var integration = new FkIntegrationSettingsRepository();
            var contractorDefaults = new FkDefaultContractorParameters();

            Assert.Equal(FkIntegrationType.Api, integration.GetIntegrationType());
            Assert.False(integration.IsAutoSynchronization());
            Assert.Null(contractorDefaults.GetCatalogId());
            Assert.Null(contractorDefaults.GetKindId());
            // The contractor shortcut limit is a fixed 40 characters.
            Assert.Equal(40, new FkMetadataParametersRepository().MaxContractorShortcutLength());
        }

        [Fact]
        public void ContractorsByNip_AreSearchedWithoutHyphens_LikeTheStoredNip()
        {
            using (var server = FakeServer.Start())
            {
                Assert.Empty(new ContractorRepository().ReadContractorsByNip("525-000"));
                Assert.Empty(new ContractorRepository().ReadIncidentalContractorsByNip("525-000", 3));

                // Both searches send "525-000" as "%525000%": the hyphen is dropped and the text
                // is wrapped in LIKE wildcards so it matches anywhere in the stored NIP. The fake
                // server returns no rows, so both results are empty.
                Assert.Equal(new object[] { "%525000%", "%525000%" }, server.Commands.Select(c => c.Parameters["nip"]));
            }
        }
    }
}
