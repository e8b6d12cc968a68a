using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Contractor data stored with documents: read by NIP over all years or by id, and create.
    /// </summary>
    public interface IDocumentContractorDataRepository
    {
        IList<DocumentContractorDataDTO> ReadContractorDataFromMultipleYears(string nip);

        DocumentContractorDataDTO ReadContractorData(int id);

        int CreateContractorData(DocumentContractorDataDTO documentContractorData);
    }
}
