/*
 * Carries one import log entry as settable properties. ProfileId may be null, while the other
 * numbers default to zero.
 */
using System;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// Entry of the import log.
    /// </summary>
    public class ImportLogDTO
    {
        public int Id { get; set; }
        public int? ProfileId { get; set; }
        public short Operation { get; set; }
        public string User { get; set; }
        public DateTime OperationDateTime { get; set; }
        public string Sender { get; set; }
        public string Remarks { get; set; }
    }
}
