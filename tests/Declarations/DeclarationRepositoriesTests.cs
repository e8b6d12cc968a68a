/*
 * Checks the SQL that two declaration repositories send to FakeServer, which records each command
 * and answers reads from tables queued in advance. Each test runs inside a TransactionScope that
 * is disposed without Complete, so nothing it writes is kept.
 */
using System.Linq;
using System.Transactions;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.DAL.Repositories;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Declarations
{
    public class DeclarationRepositoriesTests
    {
        [Fact]
        public void DeclarationNotes_AreWrittenAndDeletedAsType86OfTheDeclarationOnly()
        {
            var declarations = new DeclarationDataRepository();
            // The delete is given the same note as the insert, so the test can show that the
            // insert sends typ as a short and the delete filters only by idExt, with typ=86 fixed
            // in its SQL.
            var note = new NotesDTO { rokId = 7, typ = 86, idExt = 42, pole = 1, dane = "note" };

            using (new TransactionScope())
            using (var server = FakeServer.Start())
            {
                declarations.CreateDeclarationNote(note);
                declarations.DeleteDeclarationNote(note);

                // Commands are recorded in call order: index 0 is the insert and index 1 the
                // delete.
                Assert.Equal((short)86, server.Commands[0].Parameters["@typ"]);
                Assert.Equal(("DELETE FROM FK.AMText WHERE idExt = @idExt AND typ=86", 42), (server.Commands[1].Text, server.Commands[1].Parameters["@idExt"]));
            }
        }

        [Fact]
        public void ExportLimits_RestoreAndCopyTheStoredLimitsOfTheYearOnly()
        {
            var limits = new EUExportLimitsRepository();

            using (new TransactionScope())
            using (var server = FakeServer.Start())
            {
                // RestoreDefaultValues reads this table, which holds a row with Year 0 and one for
                // 2024; only the 2024 row (Id 3) is saved, and its DefaultAmount of 9 becomes its
                // ActualAmount.
                server.Tables.Enqueue(FakeServer.Table("Id CountryId Year ActualAmount DefaultAmount", new object[] { 0, 1, 0, 5m, 7m }, new object[] { 3, 2, 2024, 1m, 9m }));
                limits.RestoreDefaultValues(2024);
                server.Tables.Enqueue(FakeServer.Table("Id CountryId Year ActualAmount DefaultAmount", new object[] { 0, 1, 0, 5m, 7m }));
                // Given only a Year 0 row, CopyIntoNewYear reports false and sends no EXECUTE,
                // which is why the Single below finds exactly one.
                Assert.False(limits.CopyIntoNewYear(2025));

                var saved = server.Commands.Single(c => c.Text.StartsWith("EXECUTE"));
                Assert.Equal(("EXECUTE FK.EUExportLimits_UPDATE @Id, @ActualAmount, @DefaultAmount", 3, 9m), (saved.Text, saved.Parameters["Id"], saved.Parameters["ActualAmount"]));
            }
        }
    }
}
