/*
 * Prepares reader queries on the FK AccountingTurnoversLastAnalyticalLevelCardIndexView by writing
 * the context's table-valued parameters into the SQL as declared table variables, filled by insert
 * statements placed ahead of the original query. The static constructor adds one instance to
 * DbInterception. A caller touching the empty Initialize makes the runtime run that constructor,
 * at most once per application domain. Only ReaderExecuting does work, so scalar and non-query
 * commands are not altered.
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
    public class AccountingTurnoversLastAnalyticalLevelCardIndexQueryInterceptor : IDbCommandInterceptor
    {
	    /// <summary>
	    /// ReaderExecuting combines the view name with SchemaFK into the four ways the qualified
	    /// name may be bracketed.
	    /// </summary>
	    private readonly string AccountingTurnoversLastAnalyticalLevelCardIndexView = "AccountingTurnoversLastAnalyticalLevelCardIndexView";
		private readonly string SchemaFK = "FK";

        static AccountingTurnoversLastAnalyticalLevelCardIndexQueryInterceptor()
        {
            DbInterception.Add(new AccountingTurnoversLastAnalyticalLevelCardIndexQueryInterceptor());
        }

        /// <summary>
        /// Initializes this interceptor instance.
        /// </summary>
        public static void Initialize()
        { }

        /// <summary>
        /// The match is ordinal and case-sensitive, so a lower-case spelling of the schema or view
        /// is not recognised and the command runs as written.
        /// </summary>
        public void ReaderExecuting(System.Data.Common.DbCommand command, DbCommandInterceptionContext<System.Data.Common.DbDataReader> interceptionContext)
        {
	        if (command.CommandText.Contains(SchemaFK + "." + AccountingTurnoversLastAnalyticalLevelCardIndexView) || 
	            command.CommandText.Contains("[" + SchemaFK + "].[" + AccountingTurnoversLastAnalyticalLevelCardIndexView + "]") ||
	            command.CommandText.Contains(SchemaFK + ".[" + AccountingTurnoversLastAnalyticalLevelCardIndexView + "]") ||
	            command.CommandText.Contains("[" + SchemaFK + "]." + AccountingTurnoversLastAnalyticalLevelCardIndexView))
	        {
		        var sb = new StringBuilder();
		        // Each context in DbContexts contributes its own parameters. A context that is not
		        // an IDynamicDbBase, or whose Parameters is null, adds nothing.
		        foreach (var db in interceptionContext.DbContexts)
		        {
			        var dynamicDb = db as IDynamicDbBase;
			        if (dynamicDb != null && dynamicDb.Parameters != null)
			        {
				        foreach (var parameter in dynamicDb.Parameters)
				        {
					        if (parameter is SqlParameter p)
					        {
						        // Non-SqlParameter entries, non-structured parameters and null
						        // values are skipped, as is a Structured parameter holding
						        // anything other than a DataTable.
						        if (p.Value != null && p.SqlDbType == System.Data.SqlDbType.Structured)
						        {
                                    if (p.Value is System.Data.DataTable dt)
                                    {
								        sb.AppendFormat("declare @{0} {1}\n", p.ParameterName, p.TypeName);
								        foreach (System.Data.DataRow r in dt.Rows)
								        {
									        // For a parameter Codes whose table has two rows, the
									        // single declare is followed by two insert into @Codes
									        // values(...) lines, one per DataRow in Rows order.
									        sb.AppendFormat("insert into @{0} values(",p.ParameterName);

									        foreach (System.Data.DataColumn c in dt.Columns)
									        {
												// Every cell but a null one (NULL) is written as
												// an N'' string literal with quotes doubled, so
												// O'Brien becomes N'O''Brien', in the invariant
												// culture (dates as ISO 8601), and the server
												// converts it to the column type.
												var value = r[c] is DateTime d ? d.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) : Convert.ToString(r[c], CultureInfo.InvariantCulture);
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
		        // Concatenation calls the builder's ToString and places the generated declarations
		        // before the original text. An empty builder leaves the command unchanged.
		        command.CommandText = sb + command.CommandText;
	        }
        }

        /// <summary>
        /// These callbacks are no-ops.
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
