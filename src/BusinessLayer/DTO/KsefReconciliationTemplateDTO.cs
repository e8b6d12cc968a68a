/*
 * Pairs a Nip with an invoice kind, a type and a year's template id. Kind and Type use enums from
 * the imported eArchive DTO namespace.
 */
using System;
using Lorvomex.PL.Common.eArchive.DTO;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// KSeF reconciliation template of a NIP.
    /// </summary>
    public class KsefReconciliationTemplateDTO
    {
        public string Nip { get; set; }
        public InvoiceBoundEnumType Kind { get; set; }
        public RodzajFaktury Type { get; set; }
        public int TemplateId { get; set; }
        public short YearId { get; set; }
    }
}
