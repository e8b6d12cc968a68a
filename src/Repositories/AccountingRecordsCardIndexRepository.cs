/*
 * Reads and prepares the data behind the accounting records card index, which is served by the
 * table-valued function [FK].[AccountingRecordsCardIndexView]. Account filters and the Uid are
 * taken from an XML parameters document and written to the database by stored procedures, keyed by
 * that Uid. Later reads call the view function with parameters that filterManager builds for the
 * request owner. Ids, settlement ids and per-currency totals are read that way. Callers are
 * expected to store the parameters first through UpdateAccountingRecordParametersSettings or
 * FillAccountingRecordsBOORComponentsBO, because the view reads them through @uniqueId. SQL
 * timeouts (error number -2) are reported through _timeoutTarget.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.CardIndex;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class AccountingRecordsCardIndexRepository : RepositoryDependedOnDokTypes, IAccountingRecordsCardIndexRepository
    {
        private readonly IDateProvider dateProvider;
        private readonly IAccountingRecordsCardIndexFilterManager filterManager;
        /// <summary>
        /// Receives timeout notices so the user can be told to narrow the search instead of seeing
        /// a raw SQL error.
        /// </summary>
        private readonly IQueryTimeoutTarget _timeoutTarget;

        public AccountingRecordsCardIndexRepository(ISessionAvailableDokTypesRepository dokRepo, IAccountingRecordsCardIndexFilterManager filterManager, IDateProvider dateProvider, IQueryTimeoutTarget timeoutTarget) : base(dokRepo)
        {
            this.filterManager = filterManager;
            this.dateProvider = dateProvider;
            this._timeoutTarget = timeoutTarget;
        }

        /// <summary>
        /// Returns a deferred query over a fresh context, so nothing runs until the caller
        /// enumerates it.
        /// </summary>
        public IQueryable<AccountingRecordsCardIndexDTO> ReadAll<T>()
        {
            return new FkApiDbContext().Set<AccountingRecordsCardIndexDTO>();
        }

        /// <summary>
        /// Stores the account filters from the document for its Uid in one transaction. It returns
        /// false on a command timeout instead of throwing, and rethrows any other failure after a
        /// rollback.
        /// </summary>
        public bool UpdateAccountingRecordParametersSettings(XDocument accountingRecordParameters)
        {
            UpdateSessionData();

            var tableValueParameters = PrepareAccountingRecordParameters(accountingRecordParameters);
            using (var dbContext = new BaseDbContext())
            {
                using (var transaction = dbContext.Database.BeginTransaction())
                {
                    try
                    {
                        // The DataTable is sent as a table-valued parameter, so its columns must
                        // match [FK].[AccountingRecordsViewParametersType].
                        dbContext.Database.ExecuteSqlCommand("FK.AccountingRecordsViewParameterLoader @params, @UniqueId",
                            new SqlParameter { SqlDbType = SqlDbType.Structured, Direction = ParameterDirection.Input, ParameterName = "params", TypeName = "[FK].[AccountingRecordsViewParametersType]", Value = tableValueParameters },
                            new SqlParameter { SqlDbType = SqlDbType.NVarChar, Direction = ParameterDirection.Input, ParameterName = "UniqueId", Value = GetUniqueIdFor(accountingRecordParameters) }
                            );
                        transaction.Commit();
                    }
                    catch (SqlException e) when (e.Number == -2)
                    {
                        // A timeout is reported to the user and the method returns false.
                        _timeoutTarget.ReportTimeout("Należy ograniczyć zakres wyszukiwanych danych dla parametru 'Konto' lub 'Okres'.");
                        return false;
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        throw ex;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds one row per ';'-separated account from the Account element. A null document gives
        /// a table with no rows, and an empty Account text gives one row whose account is empty.
        /// </summary>
        private DataTable PrepareAccountingRecordParameters(XDocument accountingRecordParametersDocument)
        {
            List<String> accounts = new List<String>();
            if (accountingRecordParametersDocument != null)
            {
                // Only the first Account element is read, and each entry is trimmed before it is
                // split into positions.
                accountingRecordParametersDocument.Descendants("Account").FirstOrDefault().Value.Split(';').Select(x => x.Trim()).ToList().ForEach(x => accounts.Add(x));
            }

            var dataTable = new DataTable();
            dataTable.Columns.Add("yearId");
            dataTable.Columns.Add("account");
            dataTable.Columns.Add("position0");
            dataTable.Columns.Add("position1");
            dataTable.Columns.Add("position2");
            dataTable.Columns.Add("position3");
            dataTable.Columns.Add("position4");
            dataTable.Columns.Add("position5");
            dataTable.Columns.Add("uniqueId");
            foreach (String account in accounts)
            {
                // Each '-' segment of the account fills one position column. For example "201-1-*"
                // gives position0 "201", position1 "1" and position2 "%", and positions 3 to 5 are
                // padded with "0".
                var positions = account.Split('-').ToList();
                var dataRow = dataTable.NewRow();
                dataRow["account"] = account;
                dataRow["yearId"] = dateProvider.GetCurrentYearId();
                dataRow["uniqueId"] = GetUniqueIdFor(accountingRecordParametersDocument);
                for (int i = 0; i < positions.Count; i++)
                {
                    // Segments past the sixth are joined onto position5 with no separator, so
                    // "1-2-3-4-5-6-7" leaves "67" in position5.
                    if (i > 5)
                    {
                        // '*' and '?' are turned into the SQL LIKE wildcards '%' and '_'.
                        dataRow["position5"] = dataRow["position5"]?.ToString() + positions[i].Replace("*", "%").Replace("?", "_");
                    }
                    else
                    {
                        dataRow[$"position{i}"] = positions[i].Replace("*", "%").Replace("?", "_");
                    }
                }

                // Columns.Count-3 is 6, one past the last position column (there are nine columns,
                // and yearId, account and uniqueId are not positions). This pads every position
                // the account did not fill.
                for (int i = positions.Count; i < dataTable.Columns.Count-3; i++)
                {
                    dataRow[$"position{i}"] = "0";
                }
                dataTable.Rows.Add(dataRow);
            }
            return dataTable;
        }

        public HashSet<long> ReadIdsFor(AccountingRecordsCardIndexRepositoryRequest request)
        {
            return ReadIdsFor(request, "Id");
        }

        public HashSet<long> ReadSettlementIdsFor(AccountingRecordsCardIndexRepositoryRequest request)
        {
            return ReadIdsFor(request, settlementId);
        }

        private const string settlementId = "SettlementId";
        /// <summary>
        /// Builds an optional WHERE clause from the request's Subquery and Buffer flag, then reads
        /// the given column from the view function as a set of longs.
        /// </summary>
        private HashSet<long> ReadIdsFor(AccountingRecordsCardIndexRepositoryRequest request, string columnName)
        {
            var sb = new StringBuilder();
            sb.Append("WHERE ");
            short conditionCount = 0;

            if (!string.IsNullOrEmpty(request.Subquery))
            {
                sb.Append(request.Subquery);
                conditionCount++;
            }

            if (request.Buffer != null)
            {
                if (conditionCount > 0)
                    sb.Append(" AND ");
                // Buffer true filters Source 'B' and false filters Source 'K'. Null adds no Source
                // filter.
                sb.Append(request.Buffer.Value ? "Source = 'B'" : "Source = 'K'");
                conditionCount++;
            }

            if(conditionCount > 0)
                sb.Append(" AND ");
            // The YearId condition is only joined on when another condition came first.
            sb.Append($"YearId = {dateProvider.GetCurrentYearId()}");

            // With no Subquery and no Buffer the whole clause, the YearId filter included, is
            // cleared. In that case the query reads every year the view returns.
            if (conditionCount == 0)
                sb.Clear();

            using (var ctx = new FkApiDbContext())
            {
                // SettlementId values come back as comma-separated text. Each row is split and
                // parsed, so "5,7" adds 5 and 7, and the HashSet removes duplicates across rows.
                if (columnName.Equals(settlementId))
                    return new HashSet<long>(
                        ctx.Database.SqlQuery<string>(
                            "SELECT " + columnName + " FROM [FK].[AccountingRecordsCardIndexView] (@showOffsetAccounts,@showRecordFeatures,@uniqueId,@sessionId)" + sb.ToString(),
                            extractSqlParametersFromRequest(request))?.ToList()?.SelectMany(row => row.Split(',').Select(long.Parse))?.ToList() ?? new List<long>());
                else
                    return new HashSet<long>(ctx.Database.SqlQuery<long>(
                        "SELECT CAST(" + columnName + " AS bigInt) FROM [FK].[AccountingRecordsCardIndexView](@showOffsetAccounts,@showRecordFeatures,@uniqueId,@sessionId) " + sb.ToString(),
                        extractSqlParametersFromRequest(request)));
            }
        }


        /// <summary>
        /// Sums debit, credit and currency amounts per currency for the rows matching the request's
        /// Subquery. Empty sums become 0 and all totals are rounded to decimal(20,2).
        /// </summary>
        public List<AccountingRecordsSummaryDTO> ReadAccountingRecordsSummaryFor(AccountingRecordsCardIndexRepositoryRequest request)
        {
            // N prefixes are stripped from the caller's subquery before it is used here. The
            // ReadIdsFor path does not strip them.
            string subquery = string.IsNullOrEmpty(request.Subquery) ? string.Empty : "WHERE " + RemoveNvarchars(request.Subquery);

            using (var ctx = new FkApiDbContext())
            {
                try
                {
                    return ctx.Database.SqlQuery<AccountingRecordsSummaryDTO>("SELECT "
                        + "DebitAmount = CAST(ISNULL(SUM(DebitAmount), 0.0) as decimal(20,2)), "
                        + "CreditAmount = CAST(ISNULL(SUM(CreditAmount), 0.0) as decimal(20,2)), "
                        + "CurrencyDebitAmount = CAST(ISNULL(SUM(CurrencyDebitAmount), 0.0) as decimal(20,2)), "
                        + "CurrencyCreditAmount = CAST(ISNULL(SUM(CurrencyCreditAmount), 0.0) as decimal(20,2)), "
                        + "Currency = Currency "
                        + "FROM [FK].[AccountingRecordsCardIndexView] (@showOffsetAccounts,@showRecordFeatures,@uniqueId,@sessionId)"
                            + subquery + " GROUP BY Currency", extractSqlParametersFromRequest(request)).ToList();
                }
                catch (SqlException e) when (e.Number == -2)
                {
                    _timeoutTarget.ReportTimeout("Należy ograniczyć zakres wyszukiwanych danych dla parametru 'Konto' lub 'Okres'.");
                    // On a timeout the user is notified and an empty summary list is returned.
                    return new List<AccountingRecordsSummaryDTO>();
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Rewrites N'word' literals as plain 'word' literals, so N'PLN' becomes 'PLN'. A literal
        /// with characters other than letters, digits or '_' is left unchanged because \w+ does not
        /// match it.
        /// </summary>
        private string RemoveNvarchars(string subquery)
        {
            return Regex.Replace(subquery, "N'\\w+'", RemoveNvarcharIndicator);
        }

        private string RemoveNvarcharIndicator(Match match)
        {
            return match.Value.Substring(1);
        }

        /// <summary>
        /// Reads the ShowComponentsBO flag and the AmountFrom/AmountTo range from the document and
        /// passes them with the Uid to [FK].[AccountingRecordsBOORComponents]. Flag text that does
        /// not parse counts as false, and amounts that do not parse count as 0.
        /// </summary>
        public void FillAccountingRecordsBOORComponentsBO(XDocument accountingRecordParametersDocument)
        {
            var isComponentsBO = false;
            // Root must contain ShowComponentsBO, AmountFrom, AmountTo and Uid elements. A missing
            // element makes .Value throw.
            if (!Boolean.TryParse(accountingRecordParametersDocument.Root.Element("ShowComponentsBO").Value.ToString(), out isComponentsBO))
            {
                isComponentsBO = false;
            }
            decimal GrossAmountFrom;
            decimal GrossAmountTo;
            // The separator is switched to the current culture before parsing. With a ',' culture,
            // "12.5" becomes "12,5" and parses to 12.5.
            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals(","))
            {
                if (!decimal.TryParse(accountingRecordParametersDocument.Root.Element("AmountFrom").Value.ToString().Replace(".", ","), out GrossAmountFrom))
                {
                    GrossAmountFrom = 0M;
                }
                if (!decimal.TryParse(accountingRecordParametersDocument.Root.Element("AmountTo").Value.ToString().Replace(".", ","), out GrossAmountTo))
                {
                    GrossAmountTo = 0M;
                }
            }
            else
            {
                if (!decimal.TryParse(accountingRecordParametersDocument.Root.Element("AmountFrom").Value.ToString().Replace(",", "."), out GrossAmountFrom))
                {
                    GrossAmountFrom = 0M;
                }
                if (!decimal.TryParse(accountingRecordParametersDocument.Root.Element("AmountTo").Value.ToString().Replace(",", "."), out GrossAmountTo))
                {
                    GrossAmountTo = 0M;
                }
            }
            
            using (var dbContext = new BaseDbContext())
            {
                try
                {
                    dbContext.Database.ExecuteSqlCommand("EXEC [FK].[AccountingRecordsBOORComponents] @ComponentsBO, @AmountFrom, @AmountTo, @UniqueId",
                    new SqlParameter("ComponentsBO", isComponentsBO ? 1 : 0),
                    new SqlParameter("AmountFrom", GrossAmountFrom.ToString().Replace(",", ".")),
                    new SqlParameter("AmountTo", GrossAmountTo.ToString().Replace(",", ".")),
                    new SqlParameter("UniqueId", GetUniqueIdFor(accountingRecordParametersDocument))
                    );
                }
                catch (SqlException e) when (e.Number == -2)
                {
                    _timeoutTarget.ReportTimeout("Należy ograniczyć zakres wyszukiwanych danych dla parametru 'Konto' lub 'Okres'.");
                    // Unlike UpdateAccountingRecordParametersSettings, a timeout here is reported
                    // and then still thrown to the caller.
                    throw e;
                }
                catch
                {
                    throw;
                }
            }          
        }

        /// <summary>
        /// Clears the stored state for a Uid. It first stores an empty account filter, then calls
        /// the components procedure with a null flag and zero amounts.
        /// </summary>
        public void DeleteFromAccountingRecordsBOORComponentsBO(string uid)
        {
            using (var dbContext = new BaseDbContext())
            {
                // An empty Account makes PrepareAccountingRecordParameters send one row with an
                // empty account for this Uid. This call opens its own context and transaction,
                // separate from dbContext.
                UpdateAccountingRecordParametersSettings(new XDocument(
                        new XElement("Root", new XElement("Account", ""), new XElement("Uid", uid))
                    ));

                dbContext.Database.ExecuteSqlCommand("EXEC [FK].[AccountingRecordsBOORComponents] @ComponentsBO, @AmountFrom, @AmountTo, @UniqueId",
                    new SqlParameter("ComponentsBO", DBNull.Value),
                    new SqlParameter("AmountFrom", decimal.Zero.ToString()),
                    new SqlParameter("AmountTo", decimal.Zero.ToString()),
                    new SqlParameter("UniqueId", uid)
                    );
            }
        }


        /// <summary>
        /// Wraps the filter manager's name/value pairs as ObjectParameter objects for Entity
        /// Framework function calls.
        /// </summary>
        public object[] GetSqlFunctionParameters(IUniqueElement uid)
        {
            return filterManager.GetQueryParametersFor(uid).Select(p => new ObjectParameter(p.Item1, p.Item2)).ToArray();
        }

        /// <summary>
        /// Same pairs as SqlParameter objects, for raw SQL against the view function.
        /// </summary>
        public DbParameter[] GetSqlFunctionDbParameters(IUniqueElement uid)
        {
            return filterManager.GetQueryParametersFor(uid).Select(p => new SqlParameter(p.Item1, p.Item2)).ToArray();
        }

        private SqlParameter[] extractSqlParametersFromRequest(AccountingRecordsCardIndexRepositoryRequest request)
        {
            return filterManager.GetQueryParametersFor(request.RequestOwner).Select(p => new SqlParameter(p.Item1, p.Item2)).ToArray();
        }

        /// <summary>
        /// A null document gives null, but a document without a Uid element throws.
        /// </summary>
        private string GetUniqueIdFor(XDocument recordParams)
        {
            return recordParams?.Root.Element("Uid").Value.ToString();
        }
    }
}
