/*
 * Rewrites reader queries on the FK AccountingTurnoversCardIndexView so that table-valued
 * parameters held by the running context are declared and filled inline at the start of the SQL
 * batch. The static constructor registers one instance with Entity Framework's DbInterception.
 * Calling the empty Initialize forces that constructor to run, once per application domain.
 * ReaderExecuting turns each structured SqlParameter that carries a DataTable into a declare
 * statement plus one insert per row, then prepends that text to the command.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.SqlClient;
using System;
using System.Globalization;
using System.Text;
using PrilaDex.App.Interfaces.DynamicDataAccess;

namespace PrilaDex.FK.Api.DAL.DbInterceptors
{
	public class AccountingCardIndexQueryInterceptor : IDbCommandInterceptor
	{
		private readonly string AccountingTurnoversCardIndexView = "AccountingTurnoversCardIndexView";
		private readonly string SchemaFK = "FK";

		static AccountingCardIndexQueryInterceptor()
		{
			DbInterception.Add(new AccountingCardIndexQueryInterceptor());
		}

		/// <summary>
		/// Initializes this interceptor instance.
		/// </summary>
		public static void Initialize()
		{ }

		/// <summary>
		/// Contains is ordinal and case-sensitive, so each of the four bracket spellings of
		/// FK.AccountingTurnoversCardIndexView is tested on its own. A command naming none of them
		/// passes through unchanged.
		/// </summary>
		public void ReaderExecuting(System.Data.Common.DbCommand command, DbCommandInterceptionContext<System.Data.Common.DbDataReader> interceptionContext)
		{
			if (command.CommandText.Contains(SchemaFK + "." + AccountingTurnoversCardIndexView) ||
				command.CommandText.Contains("[" + SchemaFK + "].[" + AccountingTurnoversCardIndexView + "]") ||
				command.CommandText.Contains(SchemaFK + ".[" + AccountingTurnoversCardIndexView + "]") ||
				command.CommandText.Contains("[" + SchemaFK + "]." + AccountingTurnoversCardIndexView))
			{
				var sb = new StringBuilder();
				foreach (var db in interceptionContext.DbContexts)
				{
					var dynamicDb = db as IDynamicDbBase;
					if (dynamicDb != null && dynamicDb.Parameters != null)
					{
						foreach (var parameter in dynamicDb.Parameters)
						{
							if (parameter is SqlParameter p)
							{
								if (p.Value != null && p.SqlDbType == System.Data.SqlDbType.Structured)
								{
									if (p.Value is System.Data.DataTable dt)
									{
										// With ParameterName Ids and TypeName dbo.IdList this
										// yields declare @Ids dbo.IdList.
										sb.AppendFormat("declare @{0} {1}\n", p.ParameterName, p.TypeName);
										foreach (System.Data.DataRow r in dt.Rows)
										{
											sb.AppendFormat("insert into @{0} values(", p.ParameterName);

											foreach (System.Data.DataColumn c in dt.Columns)
											{
												// Values are embedded as quote-escaped Unicode
												// literals in the invariant culture (dates as
												// ISO 8601, nulls as NULL), one per column in
												// Ordinal order.
												var value = r[c] is DateTime d ? d.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) : Convert.ToString(r[c], CultureInfo.InvariantCulture);
												// Only the column with Ordinal 0 gets no leading
												// comma, so a row holding 7 and a null renders as
												// values(N'7',NULL).
												sb.AppendFormat("{0}{1}", c.Ordinal == 0 ? "" : ",", r.IsNull(c) ? "NULL" : "N'" + value.Replace("'", "''") + "'");
											}
											sb.AppendLine(");");
										}
									}
								}
							}
						}
					}
				}
				// Prepending keeps the original statement last in the batch. When no DataTable
				// parameter was found the builder is empty and the text stays as it was.
				command.CommandText = sb + command.CommandText;
			}
		}

		/// <summary>
		/// The remaining callbacks do nothing.
		/// </summary>
		public void NonQueryExecuting(System.Data.Common.DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
		{ }

		public void NonQueryExecuted(System.Data.Common.DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
		{ }

		public void ScalarExecuting(System.Data.Common.DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
		{ }

		public void ScalarExecuted(System.Data.Common.DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
		{ }

		public void ReaderExecuted(System.Data.Common.DbCommand command, DbCommandInterceptionContext<System.Data.Common.DbDataReader> interceptionContext)
		{ }
	}
}
