/*
 * Turns AccountingTurnoverParameters into the arguments of a SQL table-valued function. Initialize
 * builds one table row per account mask, wraps the table in a structured SqlParameter next to
 * scalar ObjectParameters, and stores the array in a field. GetSqlFunctionParameters only hands
 * that array out, so Initialize must run first.
 */
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Helpers
{
    public class AccountingTurnoverFunctionParameters : IAccountingTurnoverFunctionParameters
    {
        /// <summary>
        /// Set by Initialize and replaced on each call, and null before the first one.
        /// </summary>
        private object[] parameters;

        private readonly IDateProvider dateProvider;

        public AccountingTurnoverFunctionParameters(IDateProvider dateProvider)
        {
            this.dateProvider = dateProvider;
        }

        public void Initialize(AccountingTurnoverParameters accountingTurnoverParameters)
        {
            var accounts = new List<string>();
            if (accountingTurnoverParameters != null)
            {
                // Masks are separated by ';' and trimmed, and empty pieces are kept, so "a;;b"
                // yields three rows, one with an empty account.
                accountingTurnoverParameters.Account.Value.Split(';').Select(x => x.Trim()).ToList().ForEach(x => accounts.Add(x));
            }

            var dataTable = new DataTable();
            _ = dataTable.Columns.Add("yearId");
            _ = dataTable.Columns.Add("account");
            _ = dataTable.Columns.Add("position0");
            _ = dataTable.Columns.Add("position1");
            _ = dataTable.Columns.Add("position2");
            _ = dataTable.Columns.Add("position3");
            _ = dataTable.Columns.Add("position4");
            _ = dataTable.Columns.Add("position5");
            _ = dataTable.Columns.Add("offBalanceAccounts");
            _ = dataTable.Columns.Add("periodFrom");
            _ = dataTable.Columns.Add("periodTo");

            foreach (var account in accounts)
            {
                // Each mask is split on '-' into level segments, for example "501-1-*" gives three
                // segments.
                var accountPosition = account.Split('-').ToList();

                var dataRow = dataTable.NewRow();

                dataRow["account"] = account;
                dataRow["yearId"] = dateProvider.GetCurrentYearId();

                for (var i = 0; i < accountPosition.Count; i++)
                {
                    // Segments past the sixth are appended to position5 with no separator, so
                    // "1-2-3-4-5-6-7" leaves "67" in position5.
                    if (i > 5)
                    {
                        dataRow["position5"] = dataRow["position5"]?.ToString() + (accountPosition[i].Replace("*", "%").Replace("?", "_"));
                    }
                    else
                    {
                        // Wildcards * and ? become the SQL LIKE wildcards % and _.
                        dataRow[$"position{i}"] = accountPosition[i].Replace("*", "%").Replace("?", "_");
                    }
                }

                // The table has 11 columns, so the bound is 6. Levels the mask lacks are set to
                // "0", for example "501-1" puts "0" in position2 through position5.
                for (var i = accountPosition.Count; i < dataTable.Columns.Count - 5; i++)
                {
                    dataRow[$"position{i}"] = "0";
                }

                dataRow[$"offBalanceAccounts"] = accountingTurnoverParameters.OffBalanceAccounts.Value;

                // Formatted with the invariant culture and a literal Z suffix, and no time-zone
                // conversion takes place.
                dataRow["periodFrom"] = accountingTurnoverParameters.PeriodFrom.Value.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
                // PeriodTo is moved to the last day of its month at midnight, for example any day
                // in February of a non-leap year becomes the 28th.
                dataRow["periodTo"] = new DateTime(
                 accountingTurnoverParameters.PeriodTo.Value.Year,
                 accountingTurnoverParameters.PeriodTo.Value.Month,
                 DateTime.DaysInMonth(accountingTurnoverParameters.PeriodTo.Value.Year, accountingTurnoverParameters.PeriodTo.Value.Month))
                 .ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);

                dataTable.Rows.Add(dataRow);

                dataTable.AcceptChanges();
            }
            parameters = new object[]
            {
                new SqlParameter()
                {
                  // Structured parameters match DataTable columns by position, so the column order
                  // above must match the table type definition.
                  SqlDbType = SqlDbType.Structured, Direction = ParameterDirection.Input, ParameterName = "params", TypeName = "[FK].[AccountingTurnoversViewParametersType]", Value = dataTable
                },
                new ObjectParameter("treeMode", 0),
                new ObjectParameter("kind", accountingTurnoverParameters.Kind.Value),
                new ObjectParameter("periodFrom", accountingTurnoverParameters.PeriodFrom.Value.ToString("yyyy-MM-dd")),
                new ObjectParameter("periodTo", accountingTurnoverParameters.PeriodTo.Value.AddDays(1 - accountingTurnoverParameters.PeriodTo.Value.Day).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd")),
                new ObjectParameter("buffer", Convert.ToInt32(accountingTurnoverParameters.Buffer.Value)),
                new ObjectParameter("includeBO", Convert.ToInt32(accountingTurnoverParameters.IncludeBO.Value)),
                new ObjectParameter("yearEndTransfer", Convert.ToInt32(accountingTurnoverParameters.YearEndTransfer.Value)),
                new ObjectParameter("currency", accountingTurnoverParameters.EXTCurrency.Value)
            };
        }

        public object[] GetSqlFunctionParameters()
        {
            return parameters;
        }
    }
}
