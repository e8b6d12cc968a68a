/*
 * Tests how turnover function-parameter classes build SQL parameters for the year with id 7. The
 * card-index class sends a structured table with one row per account mask, followed by scalar
 * options. The last-analytical-level and per-month classes send only scalar parameters. The checks
 * compare (name, value) pairs in order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.FK.Api.DAL.Helpers;
using PrilaDex.FK.Api.DAL.Tests.AccountingRecords;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Turnovers
{
    public class TurnoverFunctionParametersTests
    {
        /// <summary>
        /// The year id 7 appears as "7" in each table row and as the short yearId in the per-month
        /// call.
        /// </summary>
        private readonly Year year = new Year { Current = 7 };

        [Fact]
        public void TurnoversCardIndex_OneTableRowPerMask_ThenTheOptions()
        {
            var functionParameters = new AccountingTurnoverFunctionParameters(year);
            // Masks are separated by ';', so three masks give three table rows.
            functionParameters.Initialize(TurnoverQueryFilterTests.Parameters("201-3;4*-?;1-2-3-4-5-6-7", "Aktywne", "EUR"));

            var parameters = functionParameters.GetSqlFunctionParameters();

            var table = (SqlParameter)parameters[0];
            Assert.Equal((SqlDbType.Structured, "params", "[FK].[AccountingTurnoversViewParametersType]"), (table.SqlDbType, table.ParameterName, table.TypeName));
            var rows = ((DataTable)table.Value).Rows.Cast<DataRow>().Select(r => r.ItemArray).ToList();
            // Each row holds the year, the mask, six account-position slots, a flag and the period
            // bounds. "201-3" fills the first two slots, and the rest are "0".
            Assert.Equal(new object[] { "7", "201-3", "201", "3", "0", "0", "0", "0", "True", "2024-01-01T00:00:00Z", "2024-02-29T00:00:00Z" }, rows[0]);
            // In "4*-?", '*' becomes the LIKE wildcard '%' and the position '?' becomes '_'; the
            // third slot stays "0".
            Assert.Equal(new object[] { "4%", "_", "0" }, rows[1].Skip(2).Take(3));
            // "1-2-3-4-5-6-7" has seven segments but only six slots, so index 7, the last slot,
            // holds "67".
            Assert.Equal("67", rows[2][7]);
            // Booleans are sent as 0 or 1, and dates as yyyy-MM-dd strings.
            Assert.Equal(new (string, object)[]
            {
                ("treeMode", 0), ("kind", "Aktywne"), ("periodFrom", "2024-01-01"), ("periodTo", "2024-02-29"),
                ("buffer", 1), ("includeBO", 0), ("yearEndTransfer", 1), ("currency", "EUR")
            }, Params.NamesAndValues(parameters.Skip(1)));
        }

        [Fact]
        public void LastAnalyticalLevel_OnlyTheNineArgumentsOfTheSummarySql_KindToTheWindow()
        {
            var p = new AccountingTurnoversLastAnalyticalLevelParameters();
            p.Account.Value = "201";
            p.Kind.Value = "Wszystkie";
            p.PeriodFrom.Value = new DateTime(2024, 3, 1);
            p.PeriodTo.Value = new DateTime(2024, 3, 10);
            p.IncludeBO.Value = true;
            var functionParameters = new AccountingTurnoversLastAnalyticalLevelFunctionParameters(year);

            // The window supplies uniqueId, the last of the nine arguments.
            functionParameters.Initialize(p, new Window("w9"));

            // The tenth of the month is expected to become the month's last day. Currency is never
            // set, yet it is expected to be "Wszystkie".
            Assert.Equal(new (string, object)[]
            {
                ("kind", "Wszystkie"), ("periodFrom", "2024-03-01"), ("periodTo", "2024-03-31"), ("buffer", 0), ("includeBO", 1),
                ("yearEndTransfer", 0), ("includeOffBalanceAccounts", 0), ("currency", "Wszystkie"), ("uniqueId", "w9")
            }, Params.NamesAndValues(functionParameters.GetSqlFunctionParameters()));
        }

        [Fact]
        public void PerMonth_KeepsThePlacesOfTheAccountPositions_AWildcardAndTheRestAre0()
        {
            var p = new AccountingTurnoverPerMonthParameters();
            p.Account.Value = "201-*-3";
            // The currency text is expected to pass through unchanged.
            p.EXTCurrency.Value = "zł";
            p.PeriodFrom.Value = new DateTime(2024, 1, 1);
            p.PeriodTo.Value = new DateTime(2024, 12, 10);
            p.Buffer.Value = true;
            var functionParameters = new AccountingTurnoversPerMonthFunctionParameters(year);

            functionParameters.Initialize(p);

            // In "201-*-3" the wildcard takes 0 in position1, and positions that are absent are
            // also 0. The end date again moves to the end of its month.
            Assert.Equal(new (string, object)[]
            {
                ("yearId", (short)7), ("periodFrom", "2024-01-01"), ("periodTo", "2024-12-31"), ("currency", "zł"), ("buffer", 1), ("includeBO", 0),
                ("yearEndTransfer", 0), ("position0", 201), ("position1", 0), ("position2", 3), ("position3", 0), ("position4", 0), ("position5", 0)
            }, Params.NamesAndValues(functionParameters.GetSqlFunctionParameters()));
        }
    }
}
