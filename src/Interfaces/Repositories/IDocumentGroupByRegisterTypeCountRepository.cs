using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Counts of documents by register type and reporting period.
    /// </summary>
    public interface IDocumentGroupByRegisterTypeCountRepository
    {
        IList<DocumentGroupByRegisterTypeCountDTO> ReadDocumentsTypesCount(DateTime reportingPeriodFrom, DateTime reportingPeriodTo);
    }
}
