using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories.Contractors
{
    /// <summary>
    /// Countries of the shared dictionaries.
    /// </summary>
    public interface ICountryRepository
    {
        List<Country> ReadAll();

        Country ReadByName(string name);
    }
}
