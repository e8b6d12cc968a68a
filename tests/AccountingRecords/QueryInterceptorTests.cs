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
            public DynamicContext(IEnumerable<DbParameter> parameters) : base(new SqlConnection(), true)
            {
                Parameters = parameters;
            }

            public IEnumerable<DbParameter> Parameters { get; }
        }

        public QueryInterceptorTests()
        {
            TestSupport.UseOfflineSqlServer();
        }

        private static string Run(IDbCommandInterceptor interceptor, string commandText)
        {
            var table = new DataTable();
            table.Columns.Add("yearId");
            table.Columns.Add("account");
            table.Rows.Add("7", "O'Brien");
            var parameters = new DbParameter[]
            {
                new SqlParameter { ParameterName = "params", SqlDbType = SqlDbType.Structured, TypeName = "[FK].[ParamsType]", Value = table },
                new SqlParameter("uniqueId", "w1")
            };
            using (var context = new DynamicContext(parameters))
            using (var command = new SqlCommand(commandText))
            {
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

            Assert.Equal("declare @params [FK].[ParamsType]\ninsert into @params values(N'7',N'O''Brien');\n" + query, Run(interceptor, query).Replace("\r\n", "\n"));
            Assert.Equal("SELECT * FROM [FK].[AccountingRecordsCardIndexView](@uniqueId)", Run(interceptor, "SELECT * FROM [FK].[AccountingRecordsCardIndexView](@uniqueId)"));
        }
    }
}
