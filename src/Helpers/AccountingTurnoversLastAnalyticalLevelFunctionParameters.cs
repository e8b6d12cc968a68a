/*
 * Builds the ObjectParameter array for a turnover SQL call from the request's kind, period and
 * flags plus a caller-supplied unique id. Initialize must run first, because
 * GetSqlFunctionParameters returns the array that Initialize stores, and that array is null before
 * then.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Linq;
using PrilaDex.App.Interfaces;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Helpers
{
    /// <summary>
    /// An instance holds the arguments of one request at a time.
    /// </summary>
    public class AccountingTurnoversLastAnalyticalLevelFunctionParameters : IAccountingTurnoversLastAnalyticalLevelFunctionParameters
    {
        /// <summary>
        /// Null until Initialize runs; each later Initialize call replaces it.
        /// </summary>
        private object[] parameters;
        private readonly IDateProvider dateProvider;

        public AccountingTurnoversLastAnalyticalLevelFunctionParameters(IDateProvider dateProvider)
        {
            this.dateProvider = dateProvider;
        }

        /// <summary>
        /// Kind.Value is passed on unparsed, and PeriodFrom is formatted as a date only, so its
        /// time is dropped. Buffer, IncludeBO, YearEndTransfer and OffBalanceAccounts become 1 or 0
        /// through Convert.ToInt32. The currency argument is always the literal "Wszystkie",
        /// whatever the request holds. periodTo steps to the first of the month, forward one month,
        /// then back one day: 2024-03-15 gives 2024-03-01, then 2024-04-01, then 2024-03-31.
        /// </summary>
        public void Initialize(AccountingTurnoversLastAnalyticalLevelParameters accountingTurnoversLastAnalyticalLevelParameters, IUniqueElement uid)
        {
            List<string> accounts = new List<string>();

            if (accountingTurnoversLastAnalyticalLevelParameters != null)
            {
                string accountsString = accountingTurnoversLastAnalyticalLevelParameters.Account.Value;
                accountsString.Split(';').Select(x => x.Trim()).ToList().ForEach(x => { accounts.Add(x); });
            }

            DataTable tableValuedParameters = new DataTable();
            tableValuedParameters.Columns.Add("yearId");
            tableValuedParameters.Columns.Add("account");
            tableValuedParameters.Columns.Add("position0");
            tableValuedParameters.Columns.Add("position1");
            tableValuedParameters.Columns.Add("position2");
            tableValuedParameters.Columns.Add("position3");
            tableValuedParameters.Columns.Add("position4");
            tableValuedParameters.Columns.Add("position5");
            tableValuedParameters.Columns.Add("offBalanceAccounts");
            tableValuedParameters.Columns.Add("periodFrom");
            tableValuedParameters.Columns.Add("periodTo");

            foreach (var item in accounts)
            {
                List<string> positions = item.Split('-').ToList();
                DataRow dr = tableValuedParameters.NewRow();
                dr["account"] = item;
                dr["yearId"] = dateProvider.GetCurrentYearId();

                for (var i = 0; i < positions.Count; i++)
                {
                    if (i > 5)
                    {
                        dr[string.Format("position{0}", 5)] = dr[string.Format("position{0}", 5)]?.ToString() + positions[i].Replace("*", "%").Replace("?", "_");
                    }
                    else
                    {
                        dr[string.Format("position{0}", i)] = positions[i].Replace("*", "%").Replace("?", "_");
                    }
                }

                for (var i = positions.Count; i < tableValuedParameters.Columns.Count - 5; i++)
                {
                    dr[string.Format("position{0}", i)] = "0";
                }

                dr["offBalanceAccounts"] = accountingTurnoversLastAnalyticalLevelParameters.OffBalanceAccounts.Value;
                dr["periodFrom"] = accountingTurnoversLastAnalyticalLevelParameters.PeriodFrom.Value.ToString("yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture);
                dr["periodTo"] = new System.DateTime(
                    accountingTurnoversLastAnalyticalLevelParameters.PeriodTo.Value.Year,
                    accountingTurnoversLastAnalyticalLevelParameters.PeriodTo.Value.Month,
                    System.DateTime.DaysInMonth(
                        accountingTurnoversLastAnalyticalLevelParameters.PeriodTo.Value.Year,
                        accountingTurnoversLastAnalyticalLevelParameters.PeriodTo.Value.Month)).ToString("yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture);
                tableValuedParameters.Rows.Add(dr);
                tableValuedParameters.AcceptChanges();
            }

            // The nine arguments of the summary SQL, in its order; the accounts reach the view by
            // uniqueId. periodTo is the last day of PeriodTo's month, as in the rows, so 2023-02-10
            // gives 2023-02-28.
            this.parameters = new object[]
            {
                new ObjectParameter("kind", accountingTurnoversLastAnalyticalLevelParameters.Kind.Value),
                new ObjectParameter("periodFrom", accountingTurnoversLastAnalyticalLevelParameters.PeriodFrom.Value.ToString("yyyy-MM-dd")),
                new ObjectParameter("periodTo", accountingTurnoversLastAnalyticalLevelParameters.PeriodTo.Value.AddDays(1 - accountingTurnoversLastAnalyticalLevelParameters.PeriodTo.Value.Day).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd")),
                new ObjectParameter("buffer", Convert.ToInt32(accountingTurnoversLastAnalyticalLevelParameters.Buffer.Value)),
                new ObjectParameter("includeBO", Convert.ToInt32(accountingTurnoversLastAnalyticalLevelParameters.IncludeBO.Value)),
                new ObjectParameter("yearEndTransfer", Convert.ToInt32(accountingTurnoversLastAnalyticalLevelParameters.YearEndTransfer.Value)),
                new ObjectParameter("includeOffBalanceAccounts", Convert.ToInt32(accountingTurnoversLastAnalyticalLevelParameters.OffBalanceAccounts.Value)),
                new ObjectParameter("currency", "Wszystkie"),
                new ObjectParameter("uniqueId", uid.UniqueId)
            };
        }

        /// <summary>
        /// Returns the stored array itself rather than a copy, so later changes made through it
        /// show up in every later call.
        /// </summary>
        public object[] GetSqlFunctionParameters()
        {
            return this.parameters;
        }
    }
}
