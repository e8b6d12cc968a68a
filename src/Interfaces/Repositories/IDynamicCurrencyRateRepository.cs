using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Exchange rates as a query, untyped or typed.
    /// </summary>
    public interface IDynamicCurrencyRateRepository
    {
        IQueryable ReadCurrencyRatesQueryable();

        IQueryable<CurrencyRate> ReadCurrencyRatesQueryable(WorkingContext ctx);
    }
}
