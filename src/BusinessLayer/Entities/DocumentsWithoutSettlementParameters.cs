using System;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Parameters of the documents without settlement card index.
    /// </summary>
    public class DocumentsWithoutSettlementParameters
    {
        public DateTime PeriodFrom { get; set; }
        public DateTime PeriodTo { get; set; }
        public string DocumentTypes { get; set; }
        public bool WithBuffer { get; set; }
    }
}
