/*
 * Reads currency records, either as a materialized list from a short-lived context or as a query
 * built on a context held by a WorkingContext.
 */
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Dal;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Common.Application;

using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class CurrencyRepository : ICurrencyRepository
    {
        public List<Currency> ReadAll()
        {
            using (var context = new AccountancyDbContext())
            {
                return context.Currencies.ToList();
            }
        }

        /// <summary>
        /// The context comes from ctx, with a factory that builds a new AccountancyDbContext. It is
        /// not disposed here, so the returned query stays usable after the method returns.
        /// </summary>
        public IQueryable<Currency> ReadQueryable(WorkingContext ctx)
        {
            return ctx
                .Resolve<AccountancyDbContext>(() => new AccountancyDbContext())
                .Currencies.AsQueryable();
        }

        public List<Currency> ReadAllWithAllAndPln()
        {
            using (var context = new AccountancyDbContext())
            {
                var currencies = context.Currencies.ToList();
                // Each insert goes in at index 0, so the finished list starts with Id -2, then -1,
                // then 0, followed by the database rows. These three entries exist only in the
                // returned list.
                currencies.Insert(0, new Currency { Id = 0, Shortcut = "zł", Name = "Złoty" });
                currencies.Insert(0, new Currency { Id = -1, Shortcut = "\"obce\"", Name = "" });
                currencies.Insert(0, new Currency { Id = -2, Shortcut = "Wszystkie", Name = "" });
                return currencies;
            }
        }
    }
}
