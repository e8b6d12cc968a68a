/*
 * Tests for the accounting records card index: its repository's SQL function parameters and
 * parameter settings, the view settings kept per user, the FeaturesChanger before it is prepared,
 * and the note repository. Every fact shares the fields below: two windows' filter parameters, a
 * session document type counter and a year whose current id is 7. The note test instead records
 * the commands sent to FakeServer and checks their text and parameters in the order they were
 * sent.
 */
using System;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Xml.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.DAL.Helpers;
using PrilaDex.FK.Api.DAL.Repositories;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.AccountingRecords
{
    public class AccountingRecordsCardIndexTests
    {
        private readonly FilterManager filters = new FilterManager();
        private readonly SessionDokTypes dokTypes = new SessionDokTypes();
        private readonly Year year = new Year { Current = 7 };

        /// <summary>
        /// xUnit builds a new instance for each fact, so each test starts with fresh fields. Window
        /// w1 gets two parameters and w2 gets one, so a result can be traced to the window it came
        /// from.
        /// </summary>
        public AccountingRecordsCardIndexTests()
        {
            TestSupport.UseOfflineSqlServer();
            filters.Parameters["w1"] = new[] { Tuple.Create("showOffsetAccounts", (object)1), Tuple.Create("uniqueId", (object)"w1") };
            filters.Parameters["w2"] = new[] { Tuple.Create("uniqueId", (object)"w2") };
        }

        private AccountingRecordsCardIndexRepository Repository()
        {
            return new AccountingRecordsCardIndexRepository(dokTypes, filters, year, null);
        }

        [Fact]
        public void FunctionParameters_AreTheWindowsFilterParameters_ForEFAndForAdoNet()
        {
            var repository = Repository();

            var objectParameters = repository.GetSqlFunctionParameters(new Window("w1"));
            var dbParameters = repository.GetSqlFunctionDbParameters(new Window("w1"));

            Assert.All(objectParameters, p => Assert.IsType<ObjectParameter>(p));
            Assert.All(dbParameters, p => Assert.IsType<SqlParameter>(p));
            // The order is the order the parameters were set for w1. The EF list and the ADO.NET
            // list must both match it, name and value.
            var expected = new (string, object)[] { ("showOffsetAccounts", 1), ("uniqueId", "w1") };
            Assert.Equal(expected, Params.NamesAndValues(objectParameters));
            Assert.Equal(expected, Params.NamesAndValues(dbParameters));
            // The w2 window gets only its own single parameter, so one window's filter parameters
            // don't show up in another's.
            Assert.Equal(new (string, object)[] { ("uniqueId", "w2") }, Params.NamesAndValues(repository.GetSqlFunctionDbParameters(new Window("w2"))));
        }

        [Fact]
        public void ParametersSettings_RefreshTheSessionDocumentTypesFirst_ThenGoToTheDatabase()
        {
            var parameters = new XDocument(new XElement("Root", new XElement("Account", "201-3;4*"), new XElement("Uid", "w1")));

            // The SqlException shows the call went on to the database. Updates of 1 shows the
            // session document types were refreshed exactly once before that, since the throw ends
            // the call.
            Assert.ThrowsAny<SqlException>(() => Repository().UpdateAccountingRecordParametersSettings(parameters));
            Assert.Equal(1, dokTypes.Updates);
        }

        [Fact]
        public void ViewSettings_AreWrittenAndReadBackForTheLoggedOnUserOnly()
        {
            var settings = new UserSettings();
            var login = new Login();
            var repository = new AccountingRecordsCardIndexSettingsRepository(settings, login);

            repository.UpdateAccountingRecordParametersViewSettings(new AccountingRecordParametersViewSettings());

            Assert.NotNull(repository.ReadAccountingRecordParametersViewSettings());
            // The stored key is (user id, setting name, empty string), and the login's starting
            // user has id 1.
            Assert.Contains((1, "AccountingRecordParametersViewSettings", ""), settings.Xml.Keys);
            // The user changes to id 2 and nothing is written for that id. Reading then gives
            // null, which shows the settings are kept per user.
            login.User = new User { Id = 2 };
            Assert.Null(repository.ReadAccountingRecordParametersViewSettings());
        }

        [Fact]
        public void FeaturesChanger_BeforePrepare_ChecksNothingAssignsNothingAndEndsNothing()
        {
            // The first argument is null and nothing is prepared. Neither check, assign nor the
            // Dispose at the end of the using may throw.
            using (var changer = new FeaturesChanger(null, filters))
            {
                Assert.False(changer.CheckKsiegiOnFeatures(new long[] { 1 }));
                changer.AssignFeatures(new long[] { 1 });
            }
        }

        [Fact]
        public void RecordNotes_AreWrittenAndDeletedAsType15OfTheRecordOnly()
        {
            var notes = new AccountingRecordsRepositoryNote();
            var note = new NotesDTO { rokId = 7, typ = 15, idExt = 42, pole = 1, dane = "note" };

            // The scope is never completed, so work enlisted in it is rolled back when it is
            // disposed. FakeServer records each command in the order it is sent.
            using (new System.Transactions.TransactionScope())
            using (var server = FakeServer.Start())
            {
                notes.CreateNote(note);
                notes.UpdateNote(note);
                notes.DeleteNote(note);

                // Commands 0, 1 and 2 are the create, update and delete in that order. The type
                // parameter must arrive as a short 15, not an int.
                Assert.Equal((short)15, server.Commands[0].Parameters["@typ"]);
                Assert.EndsWith("WHERE idExt = @idExt AND typ=15", server.Commands[1].Text);
                Assert.Equal(("DELETE FROM FK.AMText WHERE idExt = @idExt AND typ=15", 42), (server.Commands[2].Text, server.Commands[2].Parameters["@idExt"]));
            }
        }
    }
}
