using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The VAT rates in force, with their labels.
    /// </summary>
    public interface IVatRateRepository
    {
        List<KeyValueDTO> ReadAllVatRates();
    }
}
