/*
 * Writes and reads overridden (extended) KR account markers through SQL Server objects in the FK
 * schema. The save path packs the account list into a DataTable and sends it as a table-valued
 * parameter, together with two marker values, to a stored procedure. It returns whatever rows the
 * procedure produces. Each method opens and disposes its own FkApiDbContext.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
	public class AccountsMarkersExtRepository : IAccountsMarkersExtRepository
	{
		public List<AccountMarkersExtDTO> SaveAccountsMarkers(
			List<(int AccountId, string Account)> accountsIds, 
			short yearId, 
			string markerKR1, 
			string markerKR2)
		{
			// A null or empty list is rejected before any database work.
			if (accountsIds == null)
			{
				throw new ArgumentNullException(nameof(accountsIds));
			}

			if (accountsIds.Count == 0)
			{
				throw new ArgumentException(@"Nie przekazano identyfikatorów kont.", nameof(accountsIds));
			}
				
			// Columns are added in the order year, account id, account. A structured parameter is
			// matched to the table type by column position, so this order must follow
			// FK.tDaneIdKonta.
			DataTable dt = new DataTable();
			dt.Columns.Add("rokId", typeof(short));
			dt.Columns.Add("kontoId", typeof(int));
			dt.Columns.Add("Konto", typeof(string));

			foreach (var d in accountsIds)
			{
					// Every row gets the same yearId, so one call saves markers for a single year.
					dt.Rows.Add(
						yearId,
						d.AccountId,
						d.Account);
			}

			SqlParameter accountsTableType = new SqlParameter("@Accounts", SqlDbType.Structured);
			accountsTableType.TypeName = "FK.tDaneIdKonta";
			accountsTableType.Value = dt;

			using (FkApiDbContext db = new FkApiDbContext())
			{
				return db.Database.SqlQuery<AccountMarkersExtDTO>(
						$@"[FK].[SaveAccountsMarkersExt] @Accounts, @MarkerKR1, @MarkerKR2",
						accountsTableType,
						new SqlParameter("@MarkerKR1", markerKR1 ?? (object)DBNull.Value),
						new SqlParameter("@MarkerKR2", markerKR2 ?? (object)DBNull.Value)
					)
					.ToList();
			}
		}

		public List<AccountingModelAccountMarkersDTO> GetOverriddenAccountsMarkersKRForAccountingModelExport(int sourceYearId)
		{
			using (FkApiDbContext db = new FkApiDbContext())
			{
				// Reads rows from the table-valued function for the source year and maps their
				// columns to the DTO by name.
				return db.Database
					.SqlQuery<AccountingModelAccountMarkersDTO>(
						$"SELECT * FROM [FK].[fk_GetOverriddenAccountsMarkersKRForAccountingModelExport](@sourceYearId)",
						new SqlParameter($"@sourceYearId", sourceYearId)
					)
					.ToList();
			}
		}
	}
}
