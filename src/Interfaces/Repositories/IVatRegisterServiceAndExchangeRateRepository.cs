using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Services and exchange rates of the VAT registers of a document: read and create.
    /// </summary>
    public interface IVatRegisterServiceAndExchangeRateRepository
    {
        IList<VatRegisterServiceAndExchangeRateDTO> ReadVatRegisterServicesAndExchangeRates(DocumentDTO documentsDTO);

        void CreateVatRegisterServiceAndExchangeRate(VatRegisterServiceAndExchangeRateDTO vatRegisterServiceAndExchangeRateDTO);
    }
}
