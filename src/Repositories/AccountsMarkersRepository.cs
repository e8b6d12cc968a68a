/*
 * Wraps three FK stored procedures that work on account markers for one year or between two years.
 * The two copy methods differ only in the procedure they call: one copies the base markers and the
 * other the extended (overridden) markers. The read method returns the marker rows for an
 * accounting model export. Each call uses its own short-lived FkApiDbContext, so calls share no
 * transaction.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
	public class AccountsMarkersRepository: IAccountsMarkersRepository
	{
		public AccountsMarkersRepository()
		{
		}

		public void CopyAccountsMarkersBetweenYears(int sourceYearId, int destYearId)
		{
			using (FkApiDbContext db = new FkApiDbContext())
			{
				// ExecuteSqlCommand returns an affected-row count, which is discarded here, so
				// callers get no feedback on how many markers were copied.
				db.Database.ExecuteSqlCommand(
					$"[FK].[fk_CopyAccountsMarkersBetweenYears] @sourceYearId, @destYearId",
					new SqlParameter("@sourceYearId", sourceYearId),
					new SqlParameter("@destYearId", destYearId)
				);
			}
		}

		public void CopyOverriddenAccountsMarkersBetweenYears(int sourceYearId, int destYearId)
		{
			using (FkApiDbContext db = new FkApiDbContext())
			{
				// Calls fk_CopyAccountsMarkersExtBetweenYears, the procedure for the extended
				// markers; the base markers are copied only by CopyAccountsMarkersBetweenYears.
				db.Database.ExecuteSqlCommand(
					$"[FK].[fk_CopyAccountsMarkersExtBetweenYears] @sourceYearId, @destYearId",
					new SqlParameter("@sourceYearId", sourceYearId),
					new SqlParameter("@destYearId", destYearId)
				);
			}
		}

		public List<AccountingModelAccountMarkersDTO> GetAccountsMarkersForAccountingModelExport(int sourceYearId) 
		{
			using (FkApiDbContext db = new FkApiDbContext())
			{
				// The procedure's result columns are mapped to AccountingModelAccountMarkersDTO by
				// name and fully read before the context is disposed.
				return db.Database
					.SqlQuery<AccountingModelAccountMarkersDTO>(
						$"[FK].[fk_GetAccountsMarkersForAccountingModelExport] @sourceYearId",
						new SqlParameter($"@sourceYearId", sourceYearId)
					)
					.ToList();
			}
		}
	}
}
