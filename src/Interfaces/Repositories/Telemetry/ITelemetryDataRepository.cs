/*
 * Declares the data reads of telemetry: a count of document transaction kinds, and the data of one
 * task as a string-to-string dictionary.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.Interfaces.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories.Telemetry
{
    /// <summary>
    /// Data that telemetry tasks collect.
    /// </summary>
    public interface ITelemetryDataRepository
    {
        DocumentTransactionKindCountDTO GetDocumentsTransactionKindsCountFromLast12MonthsFiltered();

        Dictionary<string, string> ReadTaskData(TelemetryTaskDTO task);
    }
}
