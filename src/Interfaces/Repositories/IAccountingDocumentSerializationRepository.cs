namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Writes the XML of accounting documents to a file.
    /// </summary>
    public interface IAccountingDocumentSerializationRepository
    {
        void ExportDocumentsToXMLFile(string xmlDocString, string filePath);
    }
}
