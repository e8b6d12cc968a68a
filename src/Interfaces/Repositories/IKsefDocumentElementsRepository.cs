using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.Interfaces.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// KSeF statuses of the documents of given invoices.
    /// </summary>
    public interface IKsefDocumentElementsRepository
    {
        IEnumerable<KsefInvoiceStatusDTO> ReadInvoicesStatusById(IEnumerable<Guid> ids);
    }
}
