using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories.Contractors
{
    /// <summary>
    /// Provinces of the shared dictionaries.
    /// </summary>
    public interface IProvinceRepository
    {
        List<Province> ReadAll();
    }
}
