/*
 * Contract for reading, updating and deleting City entities by object or by integer id; it
 * declares no create method.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories.Contractors
{
    /// <summary>
    /// Cities.
    /// </summary>
    public interface ICityRepository
    {
        City ReadById(int id);

        List<City> ReadAll();

        void Update(City city);

        void Delete(City city);

        void DeleteByID(int Id);
    }
}
