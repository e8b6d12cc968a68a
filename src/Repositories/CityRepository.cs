/*
 * Serves cities from a fixed in-memory list held in a static field, so every instance of the
 * repository reads the same three entries and no database is touched. Lookups search that list in
 * order, and ReadAll hands out the list itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories.Contractors;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Repozytorium miast
    /// </summary>
    public class CityRepository : ICityRepository
    {

        /// <summary>
        /// Built once and shared by all instances; readonly fixes only the reference, so items
        /// added or changed through the list returned by ReadAll are seen by every later call.
        /// </summary>
        private static readonly List<City> Cities = new List<City>
            {
                new City
                {
                    Guid = default(Guid),
                    Id = 1,
                    IsActive = true,
                    Position = 0,
                    Shortcut = "Olsztyn",
                    Title = "Olsztyn"
                },
                new City
                {
                    Guid = default(Guid),
                    Id = 2,
                    IsActive = true,
                    Position = 0,
                    Shortcut = "Klewki",
                    Title = "Klewki"
                },
                new City
                {
                    Guid = default(Guid),
                    Id = 3,
                    IsActive = true,
                    Position = 0,
                    Shortcut = "Wąchock",
                    Title = "Wąchock"
                }
            };
        /// <summary>
        /// Zwraca obiekt City o danym Id lub rzuca InvalidOperationException dla nieodnalezionego elementu (wyrzucany przez First-a)
        /// </summary>
        public City ReadById(int id)
        { 
            // Scans in list order and returns the first match, so ReadById(2) yields the Klewki
            // entry and ReadById(4) throws.
            return Cities.First(x => x.Id == id);
        }

        /// <summary>
        /// Zwraca listę wszystkich City
        /// </summary>
        public List<City> ReadAll()
        {
            return Cities;
        }


        public void Update(City city)
        {
            throw new NotImplementedException();
        }

        public void Delete(City city)
        {
            throw new NotImplementedException();
        }

        public void DeleteByID(int Id)
        {
            throw new NotImplementedException();
        }

    }
}
