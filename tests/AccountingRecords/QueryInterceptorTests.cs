/*
 * Drives the two card index query interceptors directly through ReaderExecuting and returns the
 * command text they leave behind. The query's parameters are carried by a DbContext that
 * implements IDynamicDbBase, and this context is attached to the interception context. For a query
 * on the interceptor's own view, the structured "params" table is expected to be turned into a
 * declared table variable and insert statements placed before the SQL. Commands on any other view
 * are expected to pass through untouched.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.SqlClient;
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.FK.Api.DAL.DbInterceptors;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.AccountingRecords
{
    public class QueryInterceptorTests
    {
        /// <summary>A context of the host's dynamic data layer, which carries the query's parameters.</summary>
        private class DynamicContext : DbContext, IDynamicDbBase
        {
            /// <summary>
            /// The true argument makes the context own the SqlConnection and dispose of it together
            /// with the context.
            /// </summary>
            public DynamicContext(IEnumerable<DbParameter> parameters) : base(new SqlConnection(), true)
            {
                Parameters = parameters;
            }

            public IEnumerable<DbParameter> Parameters { get; }
        }

        /// <summary>
        /// Runs before every test, because xUnit builds a new instance of the class for each test.
        /// </summary>
        public QueryInterceptorTests()
        {
            TestSupport.UseOfflineSqlServer();
        }

        private static string Run(IDbCommandInterceptor interceptor, string commandText, DataTable table = null)
        {
            if (table == null)
            {
                // The default row holds a value with an apostrophe, so the expected SQL shows how
                // the quote is escaped.
                table = new DataTable();
                table.Columns.Add("yearId");
                table.Columns.Add("account");
                table.Rows.Add("7", "O'Brien");
            }
            // The table goes in as a structured parameter typed [FK].[ParamsType]; that type name
            // is what the expected declare statement uses.
            var parameters = new DbParameter[]
            {
                new SqlParameter { ParameterName = "params", SqlDbType = SqlDbType.Structured, TypeName = "[FK].[ParamsType]", Value = table },
                new SqlParameter("uniqueId", "w1")
            };
            using (var context = new DynamicContext(parameters))
            using (var command = new SqlCommand(commandText))
            {
                // The interceptor finds the query parameters through the DbContext carried by this
                // interception context, not through the command's own Parameters collection.
                var interception = new DbCommandInterceptionContext<DbDataReader>(new DbInterceptionContext().WithDbContext(context));
                interceptor.ReaderExecuting(command, interception);
                return command.CommandText;
            }
        }

        [Theory]
        [InlineData(typeof(AccountingCardIndexQueryInterceptor), "[FK].[AccountingTurnoversCardIndexView]")]
        [InlineData(typeof(AccountingCardIndexQueryInterceptor), "FK.AccountingTurnoversCardIndexView")]
        [InlineData(typeof(AccountingTurnoversLastAnalyticalLevelCardIndexQueryInterceptor), "FK.[AccountingTurnoversLastAnalyticalLevelCardIndexView]")]
        [InlineData(typeof(AccountingTurnoversLastAnalyticalLevelCardIndexQueryInterceptor), "[FK].AccountingTurnoversLastAnalyticalLevelCardIndexView")]
        public void CommandOnItsView_GetsTheTableVariablesInFront_OtherCommandsStayAsTheyAre(System.Type type, string view)
        {
            var interceptor = (IDbCommandInterceptor)System.Activator.CreateInstance(type);
            var query = "SELECT * FROM " + view + "(@uniqueId)";

            // Both values are written as N'' literals with the apostrophe doubled, one insert
            // statement per row, followed by the original query. Line endings are normalised
            // before the comparison.
            Assert.Equal("declare @params [FK].[ParamsType]\ninsert into @params values(N'7',N'O''Brien');\n" + query, Run(interceptor, query).Replace("\r\n", "\n"));
            // Another view's command comes back unchanged.
            Assert.Equal("SELECT * FROM [FK].[AccountingRecordsCardIndexView](@uniqueId)", Run(interceptor, "SELECT * FROM [FK].[AccountingRecordsCardIndexView](@uniqueId)"));
        }
    
        [Theory]
        [InlineData(typeof(AccountingCardIndexQueryInterceptor), "[FK].[AccountingTurnoversCardIndexView]")]
        [InlineData(typeof(AccountingTurnoversLastAnalyticalLevelCardIndexQueryInterceptor), "[FK].[AccountingTurnoversLastAnalyticalLevelCardIndexView]")]
        public void Cells_AreWrittenFreeOfTheThreadCulture_AndNullsAsNull(System.Type type, string view)
        {
            var table = FakeServer.Table("amount date", new object[] { 1234.5m, new System.DateTime(2026, 1, 31) });
            table.Rows.Add(System.DBNull.Value, System.DBNull.Value);
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // pl-PL writes decimals with a comma, so this culture shows whether the cell text
            // depends on the thread culture.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("pl-PL");
            try
            {
                var text = Run((IDbCommandInterceptor)System.Activator.CreateInstance(type), "SELECT * FROM " + view, table);
                // The decimal keeps its point and the date is written as ISO 8601 with
                // milliseconds.
                Assert.Contains("values(N'1234.5',N'2026-01-31T00:00:00.000');", text);
                // DBNull cells become unquoted NULL.
                Assert.Contains("values(NULL,NULL);", text);
            }
            finally
            {
                // Restores the culture so that later tests on the same thread are not affected.
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
