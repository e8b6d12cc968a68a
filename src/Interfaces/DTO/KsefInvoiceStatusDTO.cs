using System;

namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// KSeF status of the document of one invoice, as FK.KsefGetDocumentsStatusByList returns it.
    /// </summary>
    public class KsefInvoiceStatusDTO
    {
        public Guid Id { get; set; }
        public short Status { get; set; }
    }
}
