/*
 * Reads rows for an accounts-markers tree and a flat list by calling SQL Server table-valued
 * functions through the context's raw SQL query. Each read that goes to the view function first
 * loads the JPK_KR_PD settings for the current year and module to get the balance and
 * profit-and-loss arrangement ids. It then turns the semicolon-separated account masks into a
 * table-valued parameter and passes one of three tree modes. A dictionary node is expanded through
 * a separate branch function instead, and non-tax flags are then copied from the node or from the
 * year's non-tax account settings. Query timeouts are reported to the timeout target: main and
 * list reads then return no rows, while child reads rethrow.
 */
namespace PrilaDex.FK.Api.DAL.Repositories
{
    using PrilaDex.Common.Metadata.API.Services;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text.RegularExpressions;

    using PrilaDex.App.Interfaces;
    using PrilaDex.Common.Interfaces;
    using PrilaDex.FK.Api.BusinessLayer.Entities;
    using PrilaDex.FK.Api.Interfaces;
    using PrilaDex.FK.Api.Interfaces.Entities;
    using PrilaDex.FK.Api.Interfaces.Metadata.DTO;
    using PrilaDex.FK.Api.Interfaces.Repositories;

    public class AccountsMarkersTreeCardIndexRepository : IAccountsMarkersTreeCardIndexRepository
    {
        private readonly FkApiDbContext _context;
        private readonly IDateProvider _dateProvider;
        /// <summary>
        /// Receives a message for the user whenever a query fails with SQL timeout error number -2.
        /// </summary>
        private readonly IQueryTimeoutTarget _timeoutTarget;
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IApplicationInfo _applicationInfo;
        /// <summary>
        /// Used only when a dictionary node is expanded and that node is not already flagged as
        /// non-tax.
        /// </summary>
        private readonly INonTaxAccountsRepository _nonTaxAccountsRepository;

        public AccountsMarkersTreeCardIndexRepository()
        {
        }

        public AccountsMarkersTreeCardIndexRepository(
            FkApiDbContext context,
            IDateProvider dateProvider,
            IQueryTimeoutTarget timeoutTarget,
            IMetadataDTOFactory metadataDTOFactory,
            IApplicationInfo applicationInfo,
            INonTaxAccountsRepository nonTaxAccountsRepository)
        {
            _context = context;
            _dateProvider = dateProvider;
            _timeoutTarget = timeoutTarget;
            _metadataDTOFactory = metadataDTOFactory;
            _applicationInfo = applicationInfo;
            _nonTaxAccountsRepository = nonTaxAccountsRepository;
        }

        private enum TreeMode
        {
            MainElementsForTree,
            ChildElementsForTree,
            AccountsWithAssignedPositionList,
        }

        /// <summary>
        /// Реализация метода <see cref="IAccountsMarkersTreeCardIndexRepository.ReadMainRows"/>.
        /// </summary>
        public IEnumerable<AccountsMarkersCardIndexDTO> ReadMainRows(AccountsMarkersParameters accountsMarkersParameters)
        {
            // If the settings read reports an error, an InvalidOperationException is thrown and no
            // query runs.
            var jpkKrPdSettings = this.ReadJPK_KR_PDSettings();

            // Passing true prunes masks already covered by a broader mask, so the top level does
            // not list the same branch twice.
            var accountsParametersData = this.CreateParametersTable(accountsMarkersParameters, true);

            // With no parent node, @parentNodeAccountShortcut is sent as DBNull, and extended
            // markers are never requested for the main rows.
            return this.ExecuteDatabaseQuery(null, accountsParametersData, TreeMode.MainElementsForTree, jpkKrPdSettings.BalanceArrangement.Value, jpkKrPdSettings.ProfitAndLossArrangement.Value, false);
        }

        /// <summary>
        /// Реализация метода <see cref="IAccountsMarkersTreeCardIndexRepository.ReadChildRows"/>.
        /// </summary>
        public IEnumerable<AccountsMarkersCardIndexDTO> ReadChildRows(AccountsMarkersParameters accountsMarkersParameters, AccountsMarkersCardIndexDTO accountsMarkersCardIndexDTO, bool readKrExtMarkers)
        {
            // A node with IsDictionary equal to 0 is an ordinary account and is expanded by
            // re-running the view function with that node's account as the only mask.
            if (accountsMarkersCardIndexDTO.IsDictionary == 0)
            {
                // The fresh parameters carry only the node's account and the
                // ShowOnlyAssignedPositions flag, so other values in the caller's parameters do
                // not reach the child query.
                var accountsMarkersParametersChild = this._metadataDTOFactory.Create<PrilaDex.FK.Api.Interfaces.Metadata.DTO.AccountsMarkersParameters>("AccountsMarkersParameters");
                accountsMarkersParametersChild.Account.Value = accountsMarkersCardIndexDTO.Account;
                accountsMarkersParametersChild.ShowOnlyAssignedPositions.Value = accountsMarkersParameters.ShowOnlyAssignedPositions.Value;

                var jpkKrPdSettings = this.ReadJPK_KR_PDSettings();

                // No pruning here, because the table holds the single account of the expanded
                // node.
                var accountsParametersData = this.CreateParametersTable(accountsMarkersParametersChild);

                return this.ExecuteDatabaseQuery(
                    accountsMarkersCardIndexDTO,
                    accountsParametersData,
                    TreeMode.ChildElementsForTree,
                    jpkKrPdSettings.BalanceArrangement.Value,
                    jpkKrPdSettings.ProfitAndLossArrangement.Value,
                    readKrExtMarkers);
            }
            else
            {
                // A dictionary node is expanded with a different function, keyed on the node's
                // year, id, account, shortcut and its six sort levels.
                var accountsMarkersCardIndexDtoList = GetDictionaryOrCardIndexBranch(
                    accountsMarkersCardIndexDTO,
                    readKrExtMarkers: readKrExtMarkers);

                // The flags are set on the returned objects themselves, so the list handed back
                // already carries them.
                SetNonTaxAccountFlags(accountsMarkersCardIndexDTO, accountsMarkersCardIndexDtoList);

                return accountsMarkersCardIndexDtoList;
            }
        }

        public IEnumerable<AccountsMarkersCardIndexDTO> ReadMainAndChildRowsWithAssignedPositionAsList(AccountsMarkersParameters accountsMarkersParameters, bool readKrExtMarkers)
        {
            var jpkKrPdSettings = this.ReadJPK_KR_PDSettings();

            // Masks are not pruned here, so overlapping masks are all sent to the function.
            var accountsParametersData = this.CreateParametersTable(accountsMarkersParameters);

            return this.ExecuteDatabaseQuery(
                null,
                accountsParametersData,
                TreeMode.AccountsWithAssignedPositionList,
                jpkKrPdSettings.BalanceArrangement.Value,
                jpkKrPdSettings.ProfitAndLossArrangement.Value,
                readKrExtMarkers);
        }

        private IEnumerable<AccountsMarkersCardIndexDTO> ExecuteDatabaseQuery(AccountsMarkersCardIndexDTO accountsMarkersCardIndexDTO, DataTable parametersTable, TreeMode treeMode, int balanceArrangementId, int profitAndLossArrangementId, bool readKrExtMarkers)
        {
            var sqlParameters = CreateSqlParameters(accountsMarkersCardIndexDTO, parametersTable, treeMode, balanceArrangementId, profitAndLossArrangementId, readKrExtMarkers);

            // Execute the query with connection and SQL parameters
            var result = Enumerable.Empty<AccountsMarkersCardIndexDTO>();

            try
            {
                // ToList runs the query inside the try block, so a timeout is caught here and not
                // later when the caller enumerates the rows.
                result = _context.Database
                    .SqlQuery<AccountsMarkersCardIndexDTO>(
                        @"SELECT * FROM [FK].[AccountsMarkersCardIndexView](@params, @treeMode, @parentNodeAccountShortcut, @balanceId, @profitId, @readKrExtMarkers)",
                        sqlParameters.ToArray())
                    .ToList();
            }
            catch (SqlException e) when (e.Number == -2)
            {
                // Error number -2 is the client timeout; the Polish message asks the user to
                // narrow the 'Konto' (account) parameter.
                _timeoutTarget.ReportTimeout("Należy ograniczyć zakres wyszukiwanych danych dla parametru 'Konto'.");

                // Only child expansion rethrows; main and list modes fall through and return the
                // empty sequence set before the try, so the caller gets no rows instead of an
                // error.
                if (treeMode == TreeMode.ChildElementsForTree)
                {
                    throw e;
                }
            }
            catch (Exception e)
            {
                throw;
            }

            return result;
        }

        private List<AccountsMarkersCardIndexDTO> GetDictionaryOrCardIndexBranch(AccountsMarkersCardIndexDTO accountsMarkersCardIndexDto,
            bool readKrExtMarkers)
        {
            // The parent's Sort0 to Sort5 become the synthetics and level 1 to 5 parameters, and
            // the year id is sent as a smallint.
            var sqlParameters = new List<SqlParameter>()
            {
                new SqlParameter("@yearId", SqlDbType.SmallInt) { Value = accountsMarkersCardIndexDto.YearId },
                new SqlParameter("@parentAccountId", SqlDbType.Int) { Value = accountsMarkersCardIndexDto.AccountId },
                new SqlParameter("@parentAccount", SqlDbType.NVarChar) { Value = accountsMarkersCardIndexDto.Account },
                new SqlParameter("@parentAccountShortcut", SqlDbType.NVarChar) { Value = accountsMarkersCardIndexDto.AccountShortcut },
                new SqlParameter("@parentSynthetics", SqlDbType.Int) { Value = accountsMarkersCardIndexDto.Sort0 },
                new SqlParameter("@parentLevel1", SqlDbType.Int) { Value = accountsMarkersCardIndexDto.Sort1 },
                new SqlParameter("@parentLevel2", SqlDbType.Int) { Value = accountsMarkersCardIndexDto.Sort2 },
                new SqlParameter("@parentLevel3", SqlDbType.Int) { Value = accountsMarkersCardIndexDto.Sort3 },
                new SqlParameter("@parentLevel4", SqlDbType.Int) { Value = accountsMarkersCardIndexDto.Sort4 },
                new SqlParameter("@parentLevel5", SqlDbType.Int) { Value = accountsMarkersCardIndexDto.Sort5 },
                new SqlParameter("@readKrExtMarkers", SqlDbType.Bit) { Value = readKrExtMarkers },
            };

            // Execute the query with connection and SQL parameters
            try
            {
                return _context.Database
                    .SqlQuery<AccountsMarkersCardIndexDTO>(
                        @"SELECT * FROM [FK].[AccountsMarkersGetDictionaryOrCardIndexBranch](@yearId, @parentAccountId, @parentAccount, @parentAccountShortcut, @parentSynthetics, @parentLevel1, @parentLevel2, @parentLevel3, @parentLevel4, @parentLevel5, @readKrExtMarkers)",
                        sqlParameters.ToArray())
                    .ToList();
            }
            catch (SqlException e) when (e.Number == -2)
            {
                _timeoutTarget.ReportTimeout("Należy ograniczyć zakres wyszukiwanych danych dla parametru 'Konto'.");
                // Unlike ExecuteDatabaseQuery, a timeout here is always rethrown after being
                // reported, whatever the caller.
                throw;
            }
        }

        private void SetNonTaxAccountFlags(AccountsMarkersCardIndexDTO parentAccountsMarkersCardIndexDto, IEnumerable<AccountsMarkersCardIndexDTO> accountsMarkersCardIndexDtos)
        {
            // Non-tax status is inherited: a flagged parent marks every child row and no settings
            // are read.
            if (parentAccountsMarkersCardIndexDto.NonTaxAccount)
            {
                foreach (var single in accountsMarkersCardIndexDtos)
                {
                    single.NonTaxAccount = true;
                }

                return;
            }

            // Otherwise the non-tax settings for the node's year decide which children get the
            // flag; a null or empty account list leaves all children unchanged.
            var nonTaxAccountsSource = this._nonTaxAccountsRepository.ReadOrCreateMainAccountsSettings(parentAccountsMarkersCardIndexDto.YearId);

            if (nonTaxAccountsSource == null || nonTaxAccountsSource.Accounts == null || nonTaxAccountsSource.Accounts.Count == 0)
            {
                return;
            }

            // This keeps settings accounts whose text starts with the parent's account, for
            // example "201-1" and also "2015" for a parent "201"; only the exact matches below set
            // a flag.
            var mainNonTaxAccounts = nonTaxAccountsSource.Accounts.Where(a => a.Account.StartsWith(parentAccountsMarkersCardIndexDto.Account)).ToList();

            if (mainNonTaxAccounts.Count == 0)
            {
                return;
            }

            // ToDictionary throws ArgumentException if two child rows share the same Account
            // value.
            var childAccountsDictionary = accountsMarkersCardIndexDtos.ToDictionary(r => r.Account);

            foreach (var single in mainNonTaxAccounts)
            {
                // Settings accounts with no child row of exactly the same account are ignored.
                if (childAccountsDictionary.TryGetValue(single.Account, out var foundIndexDtoAccount))
                {
                    foundIndexDtoAccount.NonTaxAccount = true;
                }
            }
        }

        private PrilaDex.FK.Api.Interfaces.Metadata.DTO.JPK_KR_PD_Settings ReadJPK_KR_PDSettings()
        {
            var jpkKrPdSettings = this._metadataDTOFactory.Create<PrilaDex.FK.Api.Interfaces.Metadata.DTO.JPK_KR_PD_Settings>("JPK_KR_PD_Settings");

            // The settings are read for the current year and filtered by the running module's
            // code.
            var settingsOperationResult = jpkKrPdSettings.Read(
                _dateProvider.GetCurrentYearId(),
                new Dictionary<string, object> { { "ModuleCode", _applicationInfo.ModuleCode } });

            if (settingsOperationResult.IsError)
            {
                // Only the first message of a failed read is passed into the exception.
                throw new InvalidOperationException(settingsOperationResult.Messages[0].Message);
            }

            return jpkKrPdSettings;
        }

        /// <summary>
        /// Columns added by name alone are of type string, so the year id and every position value
        /// are stored as text.
        /// </summary>
        public DataTable CreateAccountDataTable()
        {
            return new DataTable()
            {
                Columns =
                {
                    "yearId",
                    "account",
                    "position0",
                    "position1",
                    "position2",
                    "position3",
                    "position4",
                    "position5",
                },
            };
        }

        private DataTable CreateParametersTable(AccountsMarkersParameters accountsMarkersParameters, bool removeChilds = false)
        {
            // Split always yields at least one item, so an empty Account value gives one empty
            // mask and the Count check below is always true.
            var accountList = accountsMarkersParameters.Account.Value.Split(';').Select(x => x.Trim()).ToList();
            if (removeChilds && accountList.Count > 0)
            {
                accountList = this.RemoveChildren(accountList);
            }

            var parametersTable = this.CreateAccountDataTable();

            // Position columns count is equal to 6, but we have to recognize it and set "0" to "%" from last position.

            foreach (var account in accountList)
            {
                // Each mask is split on '-' into positions; "201-1*" gives "201" and "1*".
                var positions = account.Split('-').ToList();
                var row = parametersTable.NewRow();

                row["account"] = account;
                row["yearId"] = this._dateProvider.GetCurrentYearId();

                for (int i = 0; i < positions.Count; i++)
                {
                    // Columns.Count - 3 is 5, the index of the last position column. Positions
                    // past the sixth are appended to position5 with no separator: "1-2-3-4-5-6-7"
                    // stores "67" in position5.
                    if (i > parametersTable.Columns.Count - 3)
                    {
                        row[$"position{parametersTable.Columns.Count - 3}"] = (row[$"position{parametersTable.Columns.Count - 3}"]?.ToString() + positions[i].Replace("*", "%").Replace("?", "_"));
                    }
                    else
                    {
                        // '*' becomes the SQL LIKE wildcard '%' and '?' becomes '_'.
                        row[$"position{i}"] = positions[i].Replace("*", "%").Replace("?", "_");
                    }
                }

                // The fill for the unused position columns depends on whether the mask's last
                // position ends with '*' and on ShowOnlyAssignedPositions.
                bool fromLastPositionExists = positions.Count > 0 ? positions[positions.Count - 1].EndsWith("*") : false;
                bool onlyPositions = accountsMarkersParameters.ShowOnlyAssignedPositions.Value && fromLastPositionExists;

                // "19.1*" - останні позиції порожні, ставлю  '%',    позиція '0' не дозволить вибрати останні позиції прибутку і збитку.
                for (int i = positions.Count; i < parametersTable.Columns.Count - 2; i++)
                {
                    // For "201-1*" with ShowOnlyAssignedPositions set, position2 to position5 get
                    // "%"; if the flag is off, or the mask is "201-1", they get "0".
                    row[$"position{i}"] = onlyPositions ? "%" : "0";
                }

                parametersTable.Rows.Add(row);
            }

            return parametersTable;
        }

        private List<string> RemoveChildren(List<string> accountList)
        {
            // Ordinal order puts a broader mask before the masks it covers: "201" sorts before
            // "201-1", and '*' sorts before '-' and the digits, so "201*" precedes "201-1" and
            // "2*-1" precedes "201-1-5". Each mask is therefore checked after every broader mask
            // has been kept.
            accountList = accountList.OrderBy(x => x, StringComparer.Ordinal).ToList();

            var cutList = new List<string>();

            foreach (var account in accountList)
            {
                // Empty entries, such as those from a trailing ';', are skipped.
                if (string.IsNullOrEmpty(account))
                { // якщо пустий додаток розпорошення то ігнорую
                    continue;
                }

                // A kept mask with its '*' removed covers any account that starts with it up to a
                // '-'. For example, with "201*" kept, "201-1" is dropped, and a plain "201" also
                // covers "201-1", but not "2015" or "201*".
                if (!cutList.Any(x => (account + "-").StartsWith(x.Replace("*", "") + "-")))
                { // якщо на головку конто вже є повне розкриття то ігноруємо конто, бо воно буде покрите розкриттям
                    // Here '*' acts as a wildcard inside the kept mask, anchored at the start and
                    // ending at a '-' or the end. For example, "2*-1" covers "201-1-5".
                    if (!cutList.Any(x => Regex.IsMatch(account, "^" + Regex.Escape(x).Replace(@"\*", ".*") + "(-|$)")))
                    { // пошук від 'A*' до 'A' 
                        // A repeated mask is dropped by the prefix check above, so each mask is
                        // kept once. For example, ["301", "201-1", "201"] returns ["201", "301"].
                        cutList.Add(account);
                    }
                }
            }

            return cutList;
        }

        private List<SqlParameter> CreateSqlParameters(AccountsMarkersCardIndexDTO accountsMarkersCardIndexDTO, DataTable parametersTable, TreeMode treeMode, int balanceArrangementId, int profitAndLossArrangementId, bool readKrExtMarkers)
        {
            // The @params table is sent as a structured parameter of the named SQL table type, and
            // @parentNodeAccountShortcut is DBNull when there is no parent node, as in the main
            // and list modes.
            return new List<SqlParameter>()
            {
                new SqlParameter("@params", SqlDbType.Structured) { Value = parametersTable, TypeName = "[FK].[AccountsMarkersViewParametersType]" },
                new SqlParameter("@treeMode", SqlDbType.SmallInt) { Value = (short)treeMode },
                new SqlParameter("@parentNodeAccountShortcut", SqlDbType.NVarChar) { Value = accountsMarkersCardIndexDTO?.AccountShortcut ?? (object)DBNull.Value },
                new SqlParameter("@balanceId", SqlDbType.Int) { Value = balanceArrangementId },
                new SqlParameter("@profitId", SqlDbType.Int) { Value = profitAndLossArrangementId },
                new SqlParameter("@readKrExtMarkers", SqlDbType.Bit) { Value = readKrExtMarkers },
            };
        }

        private bool IsMatch(string input, string pattern)
        {
            string regexPattern = "^" + Regex.Escape(pattern).Replace(@"\*", ".*") + "$";
            return Regex.IsMatch(input, regexPattern);
        }

    }
}
