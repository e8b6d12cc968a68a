using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Definitions of the VAT registers: all, the non-blocking ones, or one by id.
    /// </summary>
    public interface IVatRegisterDefinitionRepository
    {
        IList<VatRegisterDefinitionDTO> ReadAllVatRegisterDefinitions();

        IList<VatRegisterDefinitionDTO> ReadAllNonBlokcingVatRegisterDefinitions();

        VatRegisterDefinitionDTO ReadVatRegisterDefinitionById(int id);
    }
}
