using System;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// Reconciliation of an import sender and receiver.
    /// </summary>
    public class ImportReconciliationDTO
    {
        public int Id { get; set; }
        public int? LogId { get; set; }
        public int? ProfileId { get; set; }
        public short Type { get; set; }
        public string Sender { get; set; }
        public string Receiver { get; set; }
        public short YearId { get; set; }
    }
}
