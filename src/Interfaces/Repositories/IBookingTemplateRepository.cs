using System.Collections.Generic;
using Lorvomex.PL.Common.eArchive.DTO;
using PrilaDex.FK.Api.Interfaces.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Booking templates: one in full, a short list, and those bound to KSeF invoices by NIP, kind
    /// and type.
    /// </summary>
    public interface IBookingTemplateRepository
    {
        BookingTemplateDTO ReadTemplate(int rokId, int templateId);

        IEnumerable<BookingTemplateShortDTO> ReadTemplatesShort(int rokId, bool kSeFOnly, bool withErrors = false);

        Dictionary<(string, InvoiceBoundEnumType, RodzajFaktury), (int TemplateId, string Nazwa)> ReadTemplateIdsAndNames(IEnumerable<(string, InvoiceBoundEnumType, RodzajFaktury)> keys);

        Dictionary<(string, InvoiceBoundEnumType, RodzajFaktury), BookingTemplateDTO> ReadReconciliatedTemplates(IEnumerable<(string, InvoiceBoundEnumType, RodzajFaktury)> keys);
    }
}
