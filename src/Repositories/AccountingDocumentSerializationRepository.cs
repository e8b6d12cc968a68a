/*
 * Writes an already-built XML string to a file, replacing the file if it already exists.
 */
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.IO;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class AccountingDocumentSerializationRepository : IAccountingDocumentSerializationRepository
    {
        public void ExportDocumentsToXMLFile(string xmlDocString, string filePath)
        {
            // Disposing the writer flushes the buffered text before the stream closes.
            using (var fileStream = File.Create(filePath))
            using (var streamWriter = new StreamWriter(fileStream))
            {
                streamWriter.Write(xmlDocString);
            }
        }
    }
}
