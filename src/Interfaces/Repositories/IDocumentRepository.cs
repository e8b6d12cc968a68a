/*
 * Most calls key a document by a short year id, together with an int document id or a document
 * type shortcut. The KSeF and e-archive calls take KSeF numbers and GUIDs instead. The two batch
 * updates accept collections, so many documents change in one call.
 */
using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Models;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Accounting documents: renumbering, reads by id, KSeF number or e-archive GUID, creation,
    /// registration and document numbers, KSeF data and e-archive GUIDs.
    /// </summary>
    public interface IDocumentRepository
    {
        /// <summary>
        /// Takes a date range, the number to start from and the int switches all and sort, and
        /// reports the outcome as a RenumberStatusDTO.
        /// </summary>
        RenumberStatusDTO RenumberDocuments(short yearId, DateTime from, DateTime to, string shortcut, int nextNumber, string signature, int all, int sort);

        bool CurrencyValuationDocumentExists(DateTime periodDate);

        KSeFDataUpdateResult UpdateKSeFDataAndJpkV7Attributes(IEnumerable<KSeFNumberAndDate> ksefData);

        IList<DocumentDTO> GetDocumentsByKsefNumber(int documentId, string ksefNumber);

        DocumentDTO ReadDocumentByIdAndYearId(short yearId, int documentId);

        DocumentDTO ReadDocumentByKsefGuid(Guid guid);

        int CreateDocument(DocumentDTO documentsDTO);

        int GetMaxRegistrationNumber(short yearId, string shortcut, short period, int type);

        string ReadFullEvidenceNumber(short yearId, int documentId);

        int ReadNextDocumentNumber(short yearId, string shortcut, DateTime dateFrom, DateTime dateTo);

        void UpdateGuidEarchInDocuments(IList<(string NumerKsef, Guid GuidEarch)> dtos);
    }
}
