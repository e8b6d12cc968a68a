/*
 * Backs the last-analytical-level turnovers card index.
 * UpdateAccountingTurnoversLastAnalyticalLevelParametersSettings turns the account list in an XML
 * document into a table-valued parameter. It loads that table through
 * FK.AccountingRecordsViewParameterLoader under the document's Uid.
 * ReadTurnoversLastAnalyticalLevelSummaryFor sums the amount columns of the table-valued function
 * FK.AccountingTurnoversLastAnalyticalLevelCardIndexView, using arguments that the filter manager
 * supplies for the request owner. A command timeout (SqlException number -2) is reported to the
 * timeout target with a message asking the user to narrow the account or period range. The method
 * then returns false or an empty list instead of throwing.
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
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class AccountingTurnoversLastAnalyticalLevelCardIndexRepository : RepositoryDependedOnDokTypes, IAccountingTurnoversLastAnalyticalLevelCardIndexRepository

    {
        private readonly IDateProvider _dateProvider;
        private readonly IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager _filterManager;
        private readonly IQueryTimeoutTarget _timeoutTarget;

        public AccountingTurnoversLastAnalyticalLevelCardIndexRepository(ISessionAvailableDokTypesRepository dokRepo, IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager filterManager, IDateProvider dateProvider, IQueryTimeoutTarget timeoutTarget) : base(dokRepo)
        {
            _filterManager = filterManager;
            _dateProvider = dateProvider;
            _timeoutTarget = timeoutTarget;
        }

        /// <summary>
        /// Turns the filter manager's pairs for uid into SqlParameters, with Item1 as the name and
        /// Item2 as the value, in the order the manager yields them.
        /// </summary>
        public DbParameter[] GetSqlFunctionDbParameters(IUniqueElement uid)
        {
            return _filterManager.GetQueryParametersFor(uid)
                .Select(p => new SqlParameter(p.Item1, p.Item2)).ToArray();
        }

        /// <summary>
        /// Uses the same name and value pairs, but as Entity Framework ObjectParameters for
        /// ObjectContext function calls.
        /// </summary>
        public object[] GetSqlFunctionParameters(IUniqueElement uid)
        {
            return _filterManager.GetQueryParametersFor(uid)
                .Select(p => new ObjectParameter(p.Item1, p.Item2)).ToArray();
        }

        public bool UpdateAccountingTurnoversLastAnalyticalLevelParametersSettings(XDocument accountingTurnoversLastAnalyticalLevelDocument)
        {
            UpdateSessionData();
            // Gives null for a null document, and the same value is written into every row of the
            // parameter table.
            var uniqueId = GetUniqueIdFor(accountingTurnoversLastAnalyticalLevelDocument);

            // A null document produces a table with all columns but no rows.
            var queryParams = PrepareAccountingTurnoversLastAnalyticalLevelParameters(accountingTurnoversLastAnalyticalLevelDocument);
            using (var dbContext = new BaseDbContext())
            using (var transaction = dbContext.Database.BeginTransaction())
            {
                try
                {
                    // The loader runs inside an explicit transaction. The DataTable is sent as a
                    // structured parameter of type FK.AccountingRecordsViewParametersType, and its
                    // columns are matched to that type by position, so the column order set up
                    // below must follow the type.
                    dbContext.Database.ExecuteSqlCommand("FK.AccountingRecordsViewParameterLoader @params, @UniqueId",
                        new SqlParameter()
                        {
                            SqlDbType = SqlDbType.Structured,
                            Direction = ParameterDirection.Input,
                            ParameterName = "params",
                            TypeName = "[FK].[AccountingRecordsViewParametersType]",
                            Value = queryParams
                        },
                        new SqlParameter()
                        {
                            SqlDbType = SqlDbType.NVarChar,
                            Direction = ParameterDirection.Input,
                            ParameterName = "UniqueId",
                            Value = uniqueId
                        });
                    transaction.Commit();
                }
                catch (SqlException e) when (e.Number == -2)
                {
                    _timeoutTarget
                        .ReportTimeout("Należy ograniczyć zakres wyszukiwanych danych dla parametru 'Konto' lub 'Okres'.");
                    return false;
                }
                catch (Exception e)
                {
                    // Any other failure rolls the load back explicitly before the exception leaves
                    // the method.
                    transaction.Rollback();
                    throw e;
                }
            }
            // Reached only after a successful commit.
            return true;
        }

        /// <summary>
        /// Reads the first Account element, splits it on ';' and trims each entry, then makes one
        /// row per entry. A document with no Account element makes FirstOrDefault return null, and
        /// .Value then throws. An empty Account gives one row with account "", position0 "" and
        /// position1 to position5 set to "0".
        /// </summary>
        private DataTable PrepareAccountingTurnoversLastAnalyticalLevelParameters(XDocument accountingTurnoversLastAnalyticalLevelDocument)
        {

            List<string> accounts = new List<string>();
            if (accountingTurnoversLastAnalyticalLevelDocument != null)
                accountingTurnoversLastAnalyticalLevelDocument.Descendants("Account")
                    .FirstOrDefault().Value
                    .Split(';').Select(x => x.Trim())
                    .ToList()
                    .ForEach(x => accounts.Add(x));

            var table = new DataTable();
            // Columns added by name alone are string columns, so the year id and the "0" defaults
            // are stored as text.
            table.Columns.Add("yearId"); 
            table.Columns.Add("account");
            table.Columns.Add("position0");
            table.Columns.Add("position1");
            table.Columns.Add("position2");
            table.Columns.Add("position3");
            table.Columns.Add("position4");
            table.Columns.Add("position5");
            table.Columns.Add("uniqueId");
            foreach (var account in accounts)
            {
                // Example: "201-1-*" splits into 201, 1 and *, which become position0 201,
                // position1 1, position2 % and position3 to position5 0.
                var positions = account.Split('-').ToList();
          
                var newRow = table.NewRow();
                
                newRow["account"] = account;
                newRow["yearId"] = _dateProvider.GetCurrentYearId();
                newRow["uniqueId"] = GetUniqueIdFor(accountingTurnoversLastAnalyticalLevelDocument);

                for (int i = 0; i < positions.Count; i++)
                {
                    // Segments past the sixth are glued onto position5 with no separator, so
                    // "1-2-3-4-5-6-7" gives position5 "67".
                    if (i > 5)
                    {
                        newRow["position5"] = newRow["position5"]?.ToString() + positions[i].Replace("*", "%").Replace("?", "_");
                    }
                    else
                    {
                        // * and ? become the SQL LIKE wildcards % and _.
                        newRow[$"position{i}"] = positions[i].Replace("*", "%").Replace("?", "_");
                    }
                }

                //fill rest columns with default values
                for (int i = positions.Count; i < table.Columns.Count - 3/*year id, unique id i account*/; i++)
                {
                    // Columns.Count - 3 is 6, so the positions after the last segment up to
                    // position5 get "0". With six or more segments this loop does not run.
                    newRow[$"position{i}"] = "0";
                }

                table.Rows.Add(newRow);
            }

            return table;
        }

        /// <summary>
        /// A document whose root has no Uid element makes .Value throw NullReferenceException.
        /// </summary>
        private string GetUniqueIdFor(XDocument recordParams)
        {
            return recordParams?.Root.Element("Uid").Value.ToString();
        }

        /// <summary>
        /// First reloads the parameters for uid with an empty account list, which loads the single
        /// empty-account row traced above. Then it runs FK.AccountingRecordsBOORComponents with
        /// null components and both amounts as the string "0". The load uses its own context and
        /// transaction, so the two commands do not share a transaction. The load's result is not
        /// checked, so the procedure call follows either way.
        /// </summary>
        public void DeleteFromAccountingRecordsBOORComponentsBO(string uid)
        {
            using (var context = new BaseDbContext())
            {
                UpdateAccountingTurnoversLastAnalyticalLevelParametersSettings(new XDocument(new XElement("Root", new XElement("Account", ""), new XElement("Uid", uid))));

                context.Database.ExecuteSqlCommand(@"EXEC [FK].[AccountingRecordsBOORComponents] @ComponentsBO, @AmountFrom, @AmountTo, @UniqueId",
                    new SqlParameter("ComponentsBO", DBNull.Value),
                    new SqlParameter("AmountFrom", decimal.Zero.ToString()),
                    new SqlParameter("AmountTo", decimal.Zero.ToString()),
                    new SqlParameter("UniqueId", uid));
            }
        }

        public IQueryable<AccountingTurnoversLastAnalyticalLevelCardIndexDTO> ReadAll<T>()
        {
            // As in the other card index repository, the context is not disposed here, so the
            // returned query can still run later.
            return new FkApiDbContext().Set<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>();
        }

        /// <summary>
        /// Returns one row of eight summed amounts rounded to decimal(20,2). Because SUM has no
        /// GROUP BY and ISNULL maps an empty sum to 0.0, a filter that matches no rows still gives
        /// a single row of zeros. A timeout returns an empty list instead. The filter manager must
        /// supply parameters named for all nine placeholders of the function call.
        /// </summary>
        public List<AccountingTurnoversLastAnalyticalLevelCardIndexDTO> ReadTurnoversLastAnalyticalLevelSummaryFor(
            AccountingTurnoversLastAnalyticalLevelCardIndexRequest request)
        {
            // The subquery is appended as raw SQL after WHERE, once its N prefixes have been
            // stripped.
            var filterPart = string.IsNullOrEmpty(request.Subquery) ? string.Empty : $"WHERE {RemoveNvarchars(request.Subquery)}";
          
            using (var context = new FkApiDbContext())
            {
                try
                {
                    return context.Database.SqlQuery<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>(
                        $@"SELECT BODebitAmount = CAST(ISNULL(SUM(BODebitAmount), 0.0) as decimal(20,2)), BOCreditAmount = CAST(ISNULL(SUM(BOCreditAmount), 0.0) as decimal(20,2)), DebitAmount = CAST(ISNULL(SUM(DebitAmount), 0.0) as decimal(20,2)), CreditAmount = CAST(ISNULL(SUM(CreditAmount), 0.0) as decimal(20,2)), AccumulatedDebit = CAST(ISNULL(SUM(AccumulatedDebit), 0.0) as decimal(20,2)), AccumulatedCredit = CAST(ISNULL(SUM(AccumulatedCredit), 0.0) as decimal(20,2)), BalanceDebit = CAST(ISNULL(SUM(BalanceDebit), 0.0) as decimal(20,2)), BalanceCredit = CAST(ISNULL(SUM(BalanceCredit), 0.0) as decimal(20,2)) FROM [FK].[AccountingTurnoversLastAnalyticalLevelCardIndexView](@kind,@periodFrom,@PeriodTo,@buffer,@includeBO,@yearEndTransfer,@includeOffBalanceAccounts,@currency,@uniqueId){filterPart}",
                        extractSqlParametersFromRequest(request)).ToList();
                }
                catch (SqlException e) when (e.Number == -2)
                {
                    _timeoutTarget
                        .ReportTimeout("Należy ograniczyć zakres wyszukiwanych danych dla parametru 'Konto' lub 'Okres'.");
                    return new List<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>();
                }
                catch
                {
                    // Bare throw rethrows the exception without resetting its stack trace.
                    throw;
                }
            }
        }

        /// <summary>
        /// Matches N followed by a quoted run of word characters. Example: "Name = N'abc'" becomes
        /// "Name = 'abc'", while N'a b' stays as it is because the space breaks \w+.
        /// </summary>
        private string RemoveNvarchars(string subquery)
        {
            return Regex.Replace(subquery, @"N'\w+'", new MatchEvaluator(RemoveNvarcharIndicator));
        }

        private string RemoveNvarcharIndicator(Match match)
        {
            // Dropping the first character removes only the leading N and keeps the quotes.
            return match.Value.Substring(1);
        }

        private SqlParameter[] extractSqlParametersFromRequest(AccountingTurnoversLastAnalyticalLevelCardIndexRequest request)
        {
            // Parameter names and values come from the filter manager for the request's owner,
            // which ties the query to the filter state of that owner.
            return _filterManager.GetQueryParametersFor(request.RequestOwner)
                            .Select(p => new SqlParameter(p.Item1, p.Item2)).ToArray();
        }
    }
}
