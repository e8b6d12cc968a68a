/*
 * Stands in for SQL Server under EF6 by intercepting every command and connection call, but only
 * in the async flow where a test called Start and before it disposes the instance. The static
 * constructor registers one interceptor for the whole process, and each callback routes to the
 * FakeServer held in Current. Execute records each command's text and parameter values in
 * Commands. It then writes Output into non-input parameters and sets a result on the interception
 * context, which in EF6 stops the real call from running. Tests queue DataTables before running
 * the code under test and read Commands afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Threading;

namespace PrilaDex.FK.Api.DAL.Tests
{
    /// <summary>
    /// Stands in for SQL Server in the test (and the calls it makes) that starts it: connections
    /// count as open, each command is kept with its parameters' values, a reader gets the next of Tables (else no rows), a
    /// command with no rows reports one row changed and output parameters get Output.
    /// </summary>
    public sealed class FakeServer : IDisposable
    {
        /// <summary>
        /// AsyncLocal keeps each test's instance in its own flow, so tests running in parallel
        /// never see each other's fake, and awaited code started after Start still sees it.
        /// </summary>
        private static readonly AsyncLocal<FakeServer> Current = new AsyncLocal<FakeServer>();

        /// <summary>
        /// DbInterception.Add is global and is never undone, so the interceptor stays registered
        /// after Dispose and has to check Current on every callback.
        /// </summary>
        static FakeServer()
        {
            DbInterception.Add(new Interceptor());
        }

        /// <summary>
        /// Each entry keeps the parameter values as they stood after Output was written into the
        /// non-input ones, so an output parameter shows up here with Output's value.
        /// </summary>
        public List<(string Text, Dictionary<string, object> Parameters)> Commands { get; } = new List<(string, Dictionary<string, object>)>();
        /// <summary>
        /// Readers take these tables in the order they execute, one table per reader.
        /// </summary>
        public Queue<DataTable> Tables { get; } = new Queue<DataTable>();
        public object Output { get; set; } = DBNull.Value;

        /// <summary>
        /// Sets up EF's configuration first, so a context built after Start finds the offline SQL
        /// Server provider.
        /// </summary>
        public static FakeServer Start()
        {
            TestSupport.UseOfflineSqlServer();
            return Current.Value = new FakeServer();
        }

        /// <summary>
        /// Only clears the current slot: Commands and Tables stay readable, and later commands in
        /// this flow reach no fake.
        /// </summary>
        public void Dispose()
        {
            Current.Value = null;
        }

        /// <summary>
        /// Column names are split on single spaces, and each column takes the type of the first
        /// row's value at its index. For example, Table("Id Name", new object[] { 1, "a" }) gives
        /// an Int32 and a String column. With no rows every column is object; with rows, the first
        /// row needs a non-null value for each column.
        /// </summary>
        public static DataTable Table(string columns, params object[][] rows)
        {
            var table = new DataTable();
            foreach (var column in columns.Split(' '))
            {
                // Columns.Count is the index of the column being added, so it picks the matching
                // value of the first row.
                table.Columns.Add(column, rows.Length > 0 ? rows[0][table.Columns.Count].GetType() : typeof(object));
            }
            foreach (var row in rows)
            {
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// Parameters of any direction except Input get Output before their values are copied. The
        /// lambda that makes the result runs only after the command is recorded.
        /// </summary>
        private void Execute<T>(DbCommand command, DbCommandInterceptionContext<T> context, Func<T> result)
        {
            var parameters = new Dictionary<string, object>();
            foreach (DbParameter parameter in command.Parameters)
            {
                if (parameter.Direction != ParameterDirection.Input)
                {
                    parameter.Value = Output;
                }
                parameters[parameter.ParameterName] = parameter.Value;
            }
            Commands.Add((command.CommandText, parameters));
            context.Result = result();
        }

        /// <summary>
        /// Only the reader, non-query and scalar executing callbacks and the Opening, StateGetting
        /// and EnlistingTransaction callbacks act; the others are empty because the two interfaces
        /// require them.
        /// </summary>
        private class Interceptor : IDbCommandInterceptor, IDbConnectionInterceptor
        {
            /// <summary>
            /// When the queue is empty, a DataTable with no columns gives a reader with no rows.
            /// </summary>
            public void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> context) =>
                Current.Value?.Execute(command, context, () => (Current.Value.Tables.Count > 0 ? Current.Value.Tables.Dequeue() : new DataTable()).CreateDataReader());
            /// <summary>
            /// Callers that check the affected-row count see exactly one row.
            /// </summary>
            public void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> context) => Current.Value?.Execute(command, context, () => 1);
            public void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> context) => Current.Value?.Execute(command, context, () => Current.Value.Output);
            /// <summary>
            /// Suppressing the open keeps EF from reaching a server, and StateGetting then reports
            /// the connection as open.
            /// </summary>
            public void Opening(DbConnection connection, DbConnectionInterceptionContext context) { if (Current.Value != null) context.SuppressExecution(); }
            public void StateGetting(DbConnection connection, DbConnectionInterceptionContext<ConnectionState> context) { if (Current.Value != null) context.Result = ConnectionState.Open; }
            /// <summary>
            /// Enlisting in an ambient transaction is suppressed too, because no real connection
            /// exists to enlist.
            /// </summary>
            public void EnlistingTransaction(DbConnection connection, EnlistTransactionInterceptionContext context) { if (Current.Value != null) context.SuppressExecution(); }
            public void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> context) { }
            public void NonQueryExecuted(DbCommand command, DbCommandInterceptionContext<int> context) { }
            public void ScalarExecuted(DbCommand command, DbCommandInterceptionContext<object> context) { }
            public void BeginningTransaction(DbConnection connection, BeginTransactionInterceptionContext context) { }
            public void BeganTransaction(DbConnection connection, BeginTransactionInterceptionContext context) { }
            public void Closing(DbConnection connection, DbConnectionInterceptionContext context) { }
            public void Closed(DbConnection connection, DbConnectionInterceptionContext context) { }
            public void ConnectionStringGetting(DbConnection connection, DbConnectionInterceptionContext<string> context) { }
            public void ConnectionStringGot(DbConnection connection, DbConnectionInterceptionContext<string> context) { }
            public void ConnectionStringSetting(DbConnection connection, DbConnectionPropertyInterceptionContext<string> context) { }
            public void ConnectionStringSet(DbConnection connection, DbConnectionPropertyInterceptionContext<string> context) { }
            public void ConnectionTimeoutGetting(DbConnection connection, DbConnectionInterceptionContext<int> context) { }
            public void ConnectionTimeoutGot(DbConnection connection, DbConnectionInterceptionContext<int> context) { }
            public void DatabaseGetting(DbConnection connection, DbConnectionInterceptionContext<string> context) { }
            public void DatabaseGot(DbConnection connection, DbConnectionInterceptionContext<string> context) { }
            public void DataSourceGetting(DbConnection connection, DbConnectionInterceptionContext<string> context) { }
            public void DataSourceGot(DbConnection connection, DbConnectionInterceptionContext<string> context) { }
            public void Disposing(DbConnection connection, DbConnectionInterceptionContext context) { }
            public void Disposed(DbConnection connection, DbConnectionInterceptionContext context) { }
            public void EnlistedTransaction(DbConnection connection, EnlistTransactionInterceptionContext context) { }
            public void Opened(DbConnection connection, DbConnectionInterceptionContext context) { }
            public void ServerVersionGetting(DbConnection connection, DbConnectionInterceptionContext<string> context) { }
            public void ServerVersionGot(DbConnection connection, DbConnectionInterceptionContext<string> context) { }
            public void StateGot(DbConnection connection, DbConnectionInterceptionContext<ConnectionState> context) { }
        }
    }
}
