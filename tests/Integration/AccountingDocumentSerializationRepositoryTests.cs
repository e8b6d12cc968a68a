/*
 * Checks that both implementations of the serialization repository replace a file's content with
 * exactly the given XML, encoded as UTF-8 without a byte order mark.
 */
using System.IO;
using System.Text;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Integration
{
    public class AccountingDocumentSerializationRepositoryTests
    {
        [Fact]
        public void Export_OverwritesTheFileWithExactlyTheGivenText()
        {
            const string xml = "<Root><DOKUMENT opis=\"zażółć\" /></Root>";
            var path = Path.GetTempFileName();
            try
            {
                foreach (IAccountingDocumentSerializationRepository repository in new IAccountingDocumentSerializationRepository[]
                {
                    new Repositories.AccountingDocumentSerializationRepository(),
                    new Repositories.Repositories.AccountingDocumentSerializationRepository(new ITG.ITGInitializer(new FakeDatabaseManager(), new FakeLogin()), new FakeDates())
                })
                {
                    // The 200 characters are longer than the XML, so any bytes left from the old
                    // content would make the comparison fail.
                    File.WriteAllText(path, new string('x', 200));
                    repository.ExportDocumentsToXMLFile(xml, path);
                    // The Polish letters take two bytes each in UTF-8, and a leading BOM would add
                    // three more bytes.
                    Assert.Equal(new UTF8Encoding(false).GetBytes(xml), File.ReadAllBytes(path));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
