using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Booking template in full: its header, VAT register entries and accounting records.
    /// </summary>
    public class BookingTemplateDTO
    {
        public int Id { get; set; }
        public DocumentPattern Pattern { get; set; }
        public string Name { get; set; }
        public string DocumentType { get; set; }
        public string Description { get; set; }
        public string Marker { get; set; }
        public List<VatRegisterDTO> VatRegisters { get; set; }
        public List<AccountingRecordDTO> AccountingRecords { get; set; }
    }
}
