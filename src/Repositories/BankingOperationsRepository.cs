/*
 * Fetches one contractor's banking operations within a date range by running a stored procedure
 * through a short-lived database context and returning the rows as a list.
 */
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class BankingOperationsRepository : IBankingOperationsRepository
    {
        public IEnumerable<BankingOperation> ReadBankingOperations(DateTime from, DateTime to, bool showOnlyDiscrepancies, int contractorId)
        {
            using (var context = new FkApiDbContext())
            {
                // ToList runs the query before the using block disposes the context, so callers
                // never enumerate a query over a disposed context; each SqlParameter name must
                // match its placeholder in the command text.
                return context.Database.SqlQuery<BankingOperation>("[FK].[fk_GetBankingOperations] @from, @to, @showOnlyDiscrepancies, @contratorsId",
                    new SqlParameter("from", from),
                    new SqlParameter("to", to),
                    new SqlParameter("showOnlyDiscrepancies", showOnlyDiscrepancies),
                    new SqlParameter("contratorsId", contractorId)
                    ).ToList();
            }
        }
    }
}
