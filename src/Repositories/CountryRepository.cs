/*
 * Reads countries from the shared element table, keeping only rows of one element kind, found by a
 * fixed identifier. Each call opens and disposes its own database context.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories.Contractors;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Repozytorium krajów
    /// </summary>
    public class CountryRepository : ICountryRepository
    {
        const string _countryQuery =
            ("SELECT convert(int, [ElementId]) AS [Id], [Shortcut], [Title] AS [Name] FROM [SSCommon].[STElements] WHERE [ElementKindId] = " +
            "(SELECT [ElementKindId] FROM [SSCommon].[STElementKinds] WHERE Guid = 'B4B8932D-E1DC-4150-9604-6DA76F492970')");

        public List<Country> ReadAll()
        {
            using (FkApiDbContext db = new FkApiDbContext())
            {
                return db.Database.SqlQuery<Country>(_countryQuery).ToList();
            }
        }

        public Country ReadByName(string name)
        {
            using (FkApiDbContext db = new FkApiDbContext())
            {
                // A null name is sent as an empty pattern. Without '%' or '_' in the name, LIKE
                // matches whole titles rather than parts, and the first match is returned, or null
                // if none.
                return db.Database.SqlQuery<Country>(_countryQuery + " AND [Title] LIKE @name", new SqlParameter("name", name ?? string.Empty)).FirstOrDefault();
            }
        }
    }
}
