using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Counts of documents by register type over a period, for telemetry.
    /// </summary>
    public class DocumentTransactionKindCountDTO
    {
        public DocumentTransactionKindCountDTO(Dictionary<string, string> period, Dictionary<RegisterType, int> counts)
        {
            Period = period;
            Counts = counts;
        }

        public Dictionary<string, string> Period { get; }
        public Dictionary<RegisterType, int> Counts { get; }
    }
}
