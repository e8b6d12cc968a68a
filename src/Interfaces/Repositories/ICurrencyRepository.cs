/*
 * Contract for reading currencies as a materialized List, or as an IQueryable bound to a
 * WorkingContext that defers the read until it is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Currencies.
    /// </summary>
    public interface ICurrencyRepository
    {
        List<Currency> ReadAll();

        IQueryable<Currency> ReadQueryable(WorkingContext ctx);

        List<Currency> ReadAllWithAllAndPln();
    }
}
