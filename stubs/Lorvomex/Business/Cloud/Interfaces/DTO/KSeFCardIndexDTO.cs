// Stand-in for the program's cloud interfaces (Lorvomex.Business.Cloud.Interfaces.DTO): a row of
// the KSeF card index (an invoice in KSeF) with the local data that the FK module adds to it.
using System;
using Lorvomex.PL.Common.eArchive.DTO;

namespace Lorvomex.Business.Cloud.Interfaces.DTO
{
    public class KSeFCardIndexDTO
    {
        /// <summary>Identifier of the invoice in the e-archive.</summary>
        public Guid Guid { get; set; }
        public string DocumentNumberKSeF { get; set; }
        public InvoiceBoundEnumType InvoiceBound { get; set; }
        public RodzajFaktury InvoiceType { get; set; }
        public string SellerNip { get; set; }
        public string BuyerNip { get; set; }
        /// <summary>Bits of the modules (KSeFDownloadProgress) that have downloaded the invoice.</summary>
        public int DownloadedByModulesBits { get; set; }
        /// <summary>Registration number of the FK document of the invoice.</summary>
        public string RegistrationNumber { get; set; }
        public KSeFCardIndexDTOLocalFlags LocalFlags { get; set; }
        public int? TemplateId { get; set; }
        public string TemplateName { get; set; }
    }
}
