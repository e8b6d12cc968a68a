using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// VAT register entries of a document: read and create.
    /// </summary>
    public interface IVatRegisterRepository
    {
        IList<VatRegisterDTO> ReadVatRegisters(DocumentDTO documentsDTO);

        int CreateVatRegister(VatRegisterDTO vatRegisterDTO);
    }
}
