/*
 * Contract for reading one contractor's banking operations in a date range, optionally limited to
 * discrepancies.
 */
using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Banking operations.
    /// </summary>
    public interface IBankingOperationsRepository
    {
        IEnumerable<BankingOperation> ReadBankingOperations(DateTime from, DateTime to, bool showOnlyDiscrepancies, int contractorId);
    }
}
