/*
 * Exercises the turnover card-index repositories against in-memory FilterManager, UserSettings and
 * Login objects and a fake or unreachable SQL Server. Window w1 gets filter parameters in the
 * constructor and, through Tree, serialized turnover parameters as filter data. The tests check
 * that SQL function parameters come from the window's filter parameters, that view settings are
 * kept per logged-on user, which SQL is sent for other users' settings and for the
 * inactive-account tree, and how a tree read behaves with no server.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.Serialization;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.DAL.Repositories;
using PrilaDex.FK.Api.DAL.Tests.AccountingRecords;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Turnovers
{
    public class TurnoversCardIndexRepositoriesTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so these shared objects start afresh in every
        /// case.
        /// </summary>
        private readonly FilterManager filters = new FilterManager();
        private readonly UserSettings settings = new UserSettings();
        private readonly Login login = new Login();

        public TurnoversCardIndexRepositoriesTests()
        {
            // Database work outside a FakeServer block then fails, as the last test expects with a
            // SqlException.
            TestSupport.UseOfflineSqlServer();
            // Filter parameters of window w1, which each repository must hand back with the same
            // names and values in this order.
            filters.Parameters["w1"] = new[] { Tuple.Create("kind", (object)"Aktywne"), Tuple.Create("uniqueId", (object)"w1") };
        }

        [Fact]
        public void LastAnalyticalLevelAndPerMonth_FunctionParametersAreTheWindowsFilterParameters()
        {
            var lastLevel = new AccountingTurnoversLastAnalyticalLevelCardIndexRepository(new SessionDokTypes(), filters, new Year(), null);
            var perMonth = new AccountingTurnoversPerMonthCardIndexRepository(new Year(), settings, login, null, filters);
            var expected = new (string, object)[] { ("kind", "Aktywne"), ("uniqueId", "w1") };

            // Both the plain function-parameter form and the DbParameter form must carry the same
            // pairs.
            Assert.Equal(expected, Params.NamesAndValues(lastLevel.GetSqlFunctionParameters(new Window("w1"))));
            Assert.Equal(expected, Params.NamesAndValues(lastLevel.GetSqlFunctionDbParameters(new Window("w1"))));
            Assert.Equal(expected, Params.NamesAndValues(perMonth.GetSqlFunctionDbParameters(new Window("w1"))));
        }

        [Fact]
        public void ViewSettings_AreWrittenAndReadBackForTheLoggedOnUserOnly()
        {
            var cardIndex = new AccountingTurnoversCardIndexRepository(login, settings);
            var lastLevel = new AccountingTurnoversLastAnalyticalLevelCardIndexSettingsRepository(login, settings);
            var perMonth = new AccountingTurnoversPerMonthCardIndexSettingsRepository(settings, login);

            // Each repository stores its own settings entry, hence three XML entries after the
            // three updates.
            cardIndex.UpdateAccountingTurnoverParametersViewSettings(new AccountingTurnoverParametersViewSettings());
            lastLevel.UpdateAccountingTurnoversLastAnalyticalLevelParametersViewSettings(new AccountingTurnoversLastAnalyticalLevelParametersViewSettings());
            perMonth.UpdateAccountingTurnoverPerMonthParametersViewSettings(new AccountingTurnoverPerMonthParametersViewSettings());

            Assert.NotNull(cardIndex.ReadAccountingTurnoverParametersViewSettings());
            Assert.NotNull(lastLevel.ReadAccountingTurnoversLastAnalyticalLevelParametersViewSettings());
            Assert.NotNull(perMonth.ReadAccountingTurnoverPerMonthParametersViewSettings());
            Assert.Equal(3, settings.Xml.Count);
            // Switching to another user id hides all three entries, so reads only see the
            // logged-on user's settings.
            login.User = new User { Id = 2 };
            Assert.Null(cardIndex.ReadAccountingTurnoverParametersViewSettings());
            Assert.Null(lastLevel.ReadAccountingTurnoversLastAnalyticalLevelParametersViewSettings());
            Assert.Null(perMonth.ReadAccountingTurnoverPerMonthParametersViewSettings());
        }

        [Fact]
        public void CurrentUserParameters_StayAsTheyAre_ElseOtherUsersTurnoverSettingsAreClearedInTheDatabase()
        {
            var repository = new AccountingTurnoversCardIndexRepository(login, settings);

            // With IsCurrentUser true the XML comes back as an element, the flag rewritten as True
            // and the account kept.
            var current = (XElement)repository.updateCurrentUser("<Settings><IsCurrentUser>true</IsCurrentUser><Account>201</Account></Settings>");

            Assert.Equal(("True", "201"), (current.Element("IsCurrentUser").Value, current.Element("Account").Value));
            // The scope is never completed, so anything enlisted in it is rolled back on dispose.
            using (new System.Transactions.TransactionScope())
            using (var server = FakeServer.Start())
            {
                // With the flag false exactly one command is sent, aimed at this settings key for
                // every user other than the current one.
                repository.updateCurrentUser("<Settings><IsCurrentUser>false</IsCurrentUser></Settings>");
                Assert.Contains("WHERE settingKey = 'AccountingTurnoverParametersSettings' AND userId != @userId", server.Commands.Single().Text);
            }
        }


        private AccountingTurnoversTreeCardIndexRepository Tree(string kind, Timeouts timeouts)
        {
            // Stores the helper's parameters with mask 201-3 as w1's filter data in XML form,
            // which the tree repository reads back as the window's parameters.
            var xml = new StringWriter();
            new XmlSerializer(typeof(AccountingTurnoverParameters)).Serialize(xml, TurnoverQueryFilterTests.Parameters("201-3", kind));
            filters.Data["w1"] = XElement.Parse(xml.ToString());
            return new AccountingTurnoversTreeCardIndexRepository(() => new FkApiDbContext(), new Year(), filters, new MetadataFactory(), timeouts);
        }

        [Fact]
        public async Task Tree_InactiveKind_ReadsOnlyTheAccountsWithNoPostingsUnderThem_AndNoAmounts()
        {
            var tree = Tree("Nieaktywne", new Timeouts());

            using (var server = FakeServer.Start())
            {
                // One result table with a single ElementKindId row is queued for the two commands
                // the read sends.
                server.Tables.Enqueue(FakeServer.Table("ElementKindId", new object[] { 5 }));
                Assert.Empty(await tree.ReadPositions(new Window("w1"), CancellationToken.None));

                // The second command reads accounts that have no RecordsForTurnovers rows under
                // them, and no positions come back.
                Assert.Equal(2, server.Commands.Count);
                Assert.Contains("FROM [FK].[Accounts]", server.Commands[1].Text);
                Assert.Matches(@"WHERE\s+NOT EXISTS \(SELECT\s+1 AS \[C1\]\s+FROM \[FK\]\.\[RecordsForTurnovers\]", server.Commands[1].Text);
            }
        }

        [Fact]
        public async Task Tree_WindowParameters_AreBuiltFromTheWindowsFilterData_AndPositionsAreReadFromTheDatabase()
        {
            var timeouts = new Timeouts();
            var tree = Tree("Aktywne", timeouts);

            var windowParameters = tree.GetCurrentWindowParams(new Window("w1"));

            // These are the stored helper values, including the raw 2024-02-10 end, not the month
            // end the query filter derives.
            Assert.Equal(("201-3", "Aktywne", new DateTime(2024, 2, 10)), (windowParameters.Account.Value, windowParameters.Kind.Value, windowParameters.PeriodTo.Value));
            // Without FakeServer the read fails at the database; its base exception is a
            // SqlException, and no timeout message is recorded.
            var noServer = await Assert.ThrowsAnyAsync<Exception>(() => tree.ReadPositions(new Window("w1"), CancellationToken.None));
            Assert.IsType<SqlException>(noServer.GetBaseException());
            Assert.Empty(timeouts.Messages);
        }
    }
}
