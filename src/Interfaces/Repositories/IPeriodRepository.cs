using System;
using PrilaDex.FK.Api.Interfaces.Models;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Financial years and periods.
    /// </summary>
    public interface IPeriodRepository
    {
        FinancialYear ReadFinancialYearByDate(DateTime date);
    }
}
