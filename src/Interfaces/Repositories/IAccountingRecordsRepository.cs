using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Reads the accounting records of a document and creates records.
    /// </summary>
    public interface IAccountingRecordsRepository
    {
        AccountingRecordDTO ReadAccountingRecord(int yearId, int id);

        IList<AccountingRecordDTO> ReadDocumentAccountingRecords(DocumentDTO documentsDTO);

        void CreateAccountingRecord(AccountingRecordDTO accountingRecordDTO);
    }
}
