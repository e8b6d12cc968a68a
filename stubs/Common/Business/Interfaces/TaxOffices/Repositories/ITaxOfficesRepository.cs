// Stand-in for the maker's shared framework (PrilaDex.Common.Business.Interfaces.TaxOffices.Repositories):
// the tax offices contract that the DAL implements.
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Common.Business.Interfaces.TaxOffices.DTO;

namespace PrilaDex.Common.Business.Interfaces.TaxOffices.Repositories
{
    /// <summary>
    /// Reads the tax offices.
    /// </summary>
    public interface ITaxOfficesRepository
    {
        IQueryable<TaxOfficeShortDTO> GetTaxOfficeShortDTOs(WorkingContext workingContext);

        List<TaxOfficeShortDTO> GetTaxOfficeShortDTOsByBankAccount(string accountNumber);
    }
}
