/*
 * Reads a tree of accounting turnovers: ReadPositions gives the top rows and ReadChildrenPositions
 * gives the child rows of one expanded row. Both read the window's parameters and turn them into
 * AccountingTurnoverQueryFilter objects. For each filter that has a level to search, the code
 * opens a fresh FkApiDbContext and attaches per-context query filters for year, accounts, buffer,
 * PeriodTo, year-end transfer, off-balance and currency. It then reads that level's accounts and,
 * unless inactive accounts are wanted, one SQL aggregate built as a UNION ALL of postings and
 * BO/OR rows, folded to one row per account. Accounts and sums are paired into DTOs carrying
 * netted (one-sided) and raw (two-sided) amounts. A SQL timeout is reported to IQueryTimeoutTarget
 * instead of thrown, and the rows already gathered are returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using LinqKit;
using LinqKit.Core;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Database.Interfaces;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.DAL.Helpers;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.CardIndex;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Z.EntityFramework.Extensions;
using Z.EntityFramework.Plus;

#nullable disable

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public partial class AccountingTurnoversTreeCardIndexRepository
        : IAccountingTurnoversTreeCardIndexRepository
    {
        /// <summary>
        /// Gives the current year id that both read methods pass to the query filter builder.
        /// </summary>
        private readonly IDateProvider _dateProvider;
        /// <summary>
        /// Holds the parameters stored for a window; GetCurrentWindowParams reads them through this
        /// manager on every call.
        /// </summary>
        private readonly IAccountingTurnoversCardIndexFilterManager _filterManager;
        /// <summary>
        /// Called once per query filter in ExecuteDatabaseQuery; each context is disposed at the
        /// end of its iteration, so the filters AttachFilters puts on it never reach the next
        /// filter's queries.
        /// </summary>
        private readonly Func<FkApiDbContext> _contextFactory;
        /// <summary>
        /// Turns the filter manager's raw parameter data into a typed AccountingTurnoverParameters.
        /// </summary>
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        /// <summary>
        /// Receives a message when a query hits a SQL timeout, in place of an exception reaching
        /// the caller.
        /// </summary>
        private readonly IQueryTimeoutTarget _timeoutTarget;


        /// <summary>
        /// Dependencies are stored as given; none is checked for null here, so a missing one fails
        /// only on first use.
        /// </summary>
        public AccountingTurnoversTreeCardIndexRepository(
            Func<FkApiDbContext> contextFactory,
            IDateProvider dateProvider,
            IAccountingTurnoversCardIndexFilterManager filterManager,
            IMetadataDTOFactory metadataDTOFactory, 
            IQueryTimeoutTarget timeoutTarget)
        {
            _contextFactory = contextFactory;
            _metadataDTOFactory = metadataDTOFactory;
            _filterManager = filterManager;
            _dateProvider = dateProvider;
            _timeoutTarget = timeoutTarget;
        }

        /// <summary>
        /// Top level of the tree: no parent DTO is passed, so the query filters are built without a
        /// parent and account names carry no parent prefix.
        /// </summary>
        public async Task<IEnumerable<AccountingTurnoversCardIndexDTO>> ReadPositions(
            IUniqueElement uniqueElement, CancellationToken cancellationToken)
        {
            short rokId = _dateProvider.GetCurrentYearId();
            AccountingTurnoverParameters parameters = GetCurrentWindowParams(uniqueElement);
            return await ExecuteDatabaseQuery(rokId, parameters, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Children of one expanded row: the row goes to the query filter builder as parent, and
        /// its AccountName becomes the prefix of each child's name, e.g. parent "[200]" and child
        /// "01" give "[200]-[01]".
        /// </summary>
        public async Task<IEnumerable<AccountingTurnoversCardIndexDTO>> ReadChildrenPositions(
            AccountingTurnoversCardIndexDTO accountingTurnoversCardIndexDTO,
            IUniqueElement uniqueElement, CancellationToken cancellationToken)
        {
            short rokId = _dateProvider.GetCurrentYearId();
            AccountingTurnoverParameters parameters = GetCurrentWindowParams(uniqueElement);
            return await ExecuteDatabaseQuery(rokId, parameters, accountingTurnoversCardIndexDTO, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Public so callers can see the same parameters the queries use; each call reads them anew
        /// from the filter manager, so changes made in between are picked up.
        /// </summary>
        public AccountingTurnoverParameters GetCurrentWindowParams(IUniqueElement uniqueElement)
        {
            return _metadataDTOFactory.CreateFromData<AccountingTurnoverParameters>(
                _filterManager.GetParametersFor(uniqueElement));
        }

        /// <summary>
        /// Runs the query filters one after another and appends their rows to one list, so the
        /// result keeps the order of the filters; an empty filter sequence gives an empty list.
        /// </summary>
        private async Task<List<AccountingTurnoversCardIndexDTO>> ExecuteDatabaseQuery(
            short rokId,
            AccountingTurnoverParameters accountingTurnoverParameters,
            AccountingTurnoversCardIndexDTO parentDto, CancellationToken cancellationToken)
        {
            // The number of filters and their level, kind, currency mode and period are decided by
            // AccountingTurnoverQueryFilter from the year, the parameters and the parent row.
            IEnumerable<AccountingTurnoverQueryFilter> accountingTurnoverQueryFilters =
                AccountingTurnoverQueryFilter.CreateAccountingTurnoverQueryFilters(
                    rokId, accountingTurnoverParameters, parentDto);

            List<AccountingTurnoversCardIndexDTO> finalResults = new List<AccountingTurnoversCardIndexDTO>();
            try
            {
                // Filters with LevelToSearch -1 have no level to read and are skipped without
                // opening a context.
                foreach (AccountingTurnoverQueryFilter filter in accountingTurnoverQueryFilters.Where(f => f.LevelToSearch != -1))
                {
                    // A new context per filter: AttachFilters adds filters to the context
                    // instance, and a shared context would carry one filter's conditions into the
                    // next filter's queries.
                    using (FkApiDbContext context = _contextFactory.Invoke())
                    {
                        // Raw SQL, so the per-context filters attached next do not apply to it; it
                        // is looked up again for every filter.
                        int kontrahentKindId = await GetKontrahentKindId(context, cancellationToken);
                        // Must run before GetAccounts and the aggregate queries, which rely on the
                        // year, period, currency and account limits set here instead of repeating
                        // them.
                        AttachFilters(context, filter);
                        List<ExtendedAccountInfo> accounts = await GetAccounts(context, filter, cancellationToken);
                            
                        // Stays null for the inactive kind: GetAccounts then keeps only accounts
                        // with no postings under them, so no aggregate query is run and null is
                        // handed to the join.
                        List<AccountCalculations> aggregates = null;
                        if (filter.Kind.GetValueOrDefault() != AccountingTurnoverQueryFilter.AccountKindEnum.Inactive)
                        {
                            aggregates = await ExecuteAggregates(context, filter, cancellationToken);
                        }

                        // Rows of this filter are appended after those of the earlier filters.
                        finalResults.AddRange(
                            JoinAccountsWithCalculations(
                                aggregates,
                                accounts,
                                filter,
                                parentDto?.AccountName,
                                kontrahentKindId
                            )
                        );
                    }
                }
            }
            catch (Exception ex) when (ex.InnerException is SqlException { Number: -2 })
            {
                // SqlClient reports a command timeout as error number -2, and EF wraps it, hence
                // the test on InnerException. The timeout is reported with a fixed message naming
                // the 'Konto' and 'Okres' parameters. Any other exception, a cancellation
                // included, propagates.
                _timeoutTarget.ReportTimeout("Należy ograniczyć zakres wyszukiwanych danych dla parametru 'Konto' lub 'Okres'.");
            }

            // After a timeout this holds only the rows of filters that finished; the timed-out
            // filter adds none, because AddRange runs after all its awaits.
            return finalResults;
        }

        /// <summary>
        /// Picks the aggregate query for the filter's currency mode; AttachFilters chose the
        /// currency limits from the same mode, so the two switches must stay in step. An unknown
        /// mode throws ArgumentOutOfRangeException, though AttachFilters, run earlier, already
        /// throws for it.
        /// </summary>
        private static Task<List<AccountCalculations>> ExecuteAggregates(
            FkApiDbContext context, AccountingTurnoverQueryFilter queryFilter, CancellationToken cancellationToken)
        {
            switch (queryFilter.CurrencyFilterMode)
            {
                case AccountingTurnoverQueryFilter.CurrencyFilterModeEnum.ForeignCurrency:
                    return GetForeignCurrencyFullQuery(context, queryFilter).ToListAsync(cancellationToken);
                case AccountingTurnoverQueryFilter.CurrencyFilterModeEnum.Zl:
                    return GetZlCurrencyFullQuery(context, queryFilter).ToListAsync(cancellationToken);
                case AccountingTurnoverQueryFilter.CurrencyFilterModeEnum.All:
                    return GetAllCurrencyFullQuery(context, queryFilter).ToListAsync(cancellationToken);
                default:
                    throw new ArgumentOutOfRangeException(
                        nameof(queryFilter.CurrencyFilterMode), queryFilter.CurrencyFilterMode, null);
            }
        }
        
        /// <summary>
        /// Looks up the element kind id stored for a fixed GUID in SSCommon.STElementKinds;
        /// FormatResults compares each account's TypNastepnegoPoziomu with it to set IsDictionary
        /// to 2. FirstAsync throws InvalidOperationException when no row matches, which the timeout
        /// handler above does not catch.
        /// </summary>
        private static Task<int> GetKontrahentKindId(FkApiDbContext context, CancellationToken cancellationToken)
        {
            const string KontrahentGuidValue = "BC090993-0768-4487-BE6F-E44E9501734C";
            // The GUID goes in as the @p0 parameter rather than into the SQL text.
            Guid kontrahentGuid = Guid.Parse(KontrahentGuidValue);
            return context.Database.SqlQuery<int>(
                "SELECT c.ElementKindId FROM SSCommon.STElementKinds AS c WHERE c.Guid = @p0", kontrahentGuid)
                .FirstAsync(cancellationToken);
        }

        /// <summary>
        /// Pairing accounts with aggregate rows is left to
        /// FilterExpressionHelper.JoinResultsByKind, chosen by the filter's Kind, and each pair
        /// goes through FormatResults with the filter's IncludeBO. ToList runs the mapping once, so
        /// each returned DTO keeps the one Guid id it was given.
        /// </summary>
        private static IEnumerable<AccountingTurnoversCardIndexDTO> JoinAccountsWithCalculations(
            List<AccountCalculations> aggregates, List<ExtendedAccountInfo> accounts,
            AccountingTurnoverQueryFilter queryFilter, string parentAccountName, int kontrahentKindId)
        {
            return FilterExpressionHelper.JoinResultsByKind(
                accounts, queryFilter.Kind, aggregates,
                (acc, agg) => { return FormatResults(acc, agg, parentAccountName, kontrahentKindId, queryFilter.IncludeBO); })
                .ToList();
        }

        /// <summary>
        /// Builds two readings of the same sums. One-sided values net debit against credit so that
        /// only the larger side stays, e.g. BO debit 100 and credit 30 give debit 70 and credit 0.
        /// Two-sided values keep both sides as summed, but only for accounts with TypKonta 1 and
        /// PodtypKonta 1; for every other account they equal the one-sided values. With IncludeBO
        /// the opening amounts are added to the year's turnover, netted or raw to match each
        /// reading.
        /// </summary>
        [SuppressMessage("ReSharper", "MemberCanBeMadeStatic.Local")]
        private static AccountingTurnoversCardIndexDTO FormatResults(ExtendedAccountInfo acc, AccountCalculations agg,
            string parentAccountName, int kontrahentKindId, bool includeBO)
        {
            // obrót BO (zapasowy dla konta jednostronnego)
            decimal debitOpeningBalance = Math.Max(agg.DebitOpeningBalance - agg.CreditOpeningBalance, 0);
            // Math.Max keeps at most one side above zero; equal sides give 0 on both.
            decimal creditOpeningBalance = Math.Max(agg.CreditOpeningBalance - agg.DebitOpeningBalance, 0);

            // obroty roku z BO (zapasowym dla konta jednostronnego)
            decimal debitAmountYTD = agg.DebitAmountYTD + (includeBO ? debitOpeningBalance : 0);
            // Continuing the example with IncludeBO and DebitAmountYTD 50: 50 + 70 = 120 on the
            // debit side, while the credit side adds 0; without IncludeBO the year's amounts stay
            // as summed.
            decimal creditAmountYTD = agg.CreditAmountYTD + (includeBO ? creditOpeningBalance : 0);

            // saldo na dzień (zapasowe dla konta jednostronnego)
            decimal debitBalance = Math.Max(agg.DebitBalance - agg.CreditBalance, 0);
            // Netted like the opening balance: debit balance 500 and credit 800 give debit 0 and
            // credit 300.
            decimal creditBalance = Math.Max(agg.CreditBalance - agg.DebitBalance, 0);

            // wartości zapasowe zastępowane w przypadku konta dwustronnego (BO, YTD, Balance)
            decimal debitOpeningBalance_TwoSided, creditOpeningBalance_TwoSided;
            decimal debitAmountYTD_TwoSidedBO, creditAmountYTD_TwoSidedBO;
            decimal debitBalance_TwoSided, creditBalance_TwoSided;

            // konto dwustronne
            if (acc.TypKonta == 1 && acc.PodtypKonta == 1)
            {
                // Raw sums, not netted: BO debit 100 and credit 30 stay 100 and 30.
                debitOpeningBalance_TwoSided = agg.DebitOpeningBalance;
                creditOpeningBalance_TwoSided = agg.CreditOpeningBalance;

                // obroty roku z BO dwustronnych
                
                debitAmountYTD_TwoSidedBO = agg.DebitAmountYTD + (includeBO ? agg.DebitOpeningBalance : 0);
                // Here the full opening amounts are added, e.g. DebitAmountYTD 50 plus BO debit
                // 100 gives 150 with IncludeBO.
                creditAmountYTD_TwoSidedBO = agg.CreditAmountYTD + (includeBO ? agg.CreditOpeningBalance : 0);

                debitBalance_TwoSided = agg.DebitBalance;
                creditBalance_TwoSided = agg.CreditBalance;
            }
            // konto jednostronne
            else
            {
                // Other accounts show the netted values in the two-sided columns too, so both
                // column sets agree for them.
                debitOpeningBalance_TwoSided = debitOpeningBalance;
                creditOpeningBalance_TwoSided = creditOpeningBalance;

                // obroty roku z BO
                debitAmountYTD_TwoSidedBO = debitAmountYTD;
                creditAmountYTD_TwoSidedBO = creditAmountYTD;

                debitBalance_TwoSided = debitBalance;
                creditBalance_TwoSided = creditBalance;
            }

            // Id is a new Guid on every read, so ids differ between loads. AccountName is the
            // bracketed name, with the parent's name and a dash in front for children. Remark gets
            // a fixed text only when the folded Remark is 1. AccountType maps TypKonta 0, 1 and 2
            // to names and anything else to null. IsDictionary is 2 when TypNastepnegoPoziomu
            // equals the looked-up kind id, otherwise 1 when it is positive, else 0; e.g. kind id
            // 7 and TypNastepnegoPoziomu 3 give 1.
            return new AccountingTurnoversCardIndexDTO
            {
                Id = Guid.NewGuid(),
                YearId = acc.RokId,
                AccountName = parentAccountName != null
                    ? $"{parentAccountName}-{FormatAccountName(acc.NazwaKonta, 999)}"
                    : FormatAccountName(acc.NazwaKonta, 999),
                LastLevelName = acc.NazwaKonta,

                DebitOpeningBalance_OneSided = debitOpeningBalance,
                DebitOpeningBalance_TwoSided = debitOpeningBalance_TwoSided,

                CreditOpeningBalance_OneSided = creditOpeningBalance,
                CreditOpeningBalance_TwoSided = creditOpeningBalance_TwoSided,

                DebitAmount = agg.DebitAmount,
                CreditAmount = agg.CreditAmount,

                DebitAmountYTD_WithOneSidedBO = debitAmountYTD,
                DebitAmountYTD_WithTwoSidedBO = debitAmountYTD_TwoSidedBO,

                CreditAmountYTD_WithOneSidedBO = creditAmountYTD,
                CreditAmountYTD_WithTwoSidedBO = creditAmountYTD_TwoSidedBO,

                DebitBalance_OneSided = debitBalance,
                DebitBalance_TwoSided = debitBalance_TwoSided,

                CreditBalance_OneSided = creditBalance,
                CreditBalance_TwoSided = creditBalance_TwoSided,

                Remark = agg.Remark == 1
                    ? "Niezgodność sumy obrotów syntetyki z sumą analityk"
                    : "",

                AccountType = acc.TypKonta switch
                {
                    0 => "pozabilansowe",
                    1 => "bilansowe",
                    2 => "wynikowe",
                    _ => null
                },

                IsOffBalanceAccount = acc.CzyKontoPozabilansowe,

                IsDictionary = acc.TypNastepnegoPoziomu == kontrahentKindId ? (short)2 : (short)(acc.TypNastepnegoPoziomu > 0 ? 1 : 0),
                LastLevel = acc.Listek,

                HasActiveChildAccounts = acc.CzyMaAktywneDzieci,

                Sort0 = acc.Syntetyka,
                Sort1 = acc.Poziom1,
                Sort2 = acc.Poziom2,
                Sort3 = acc.Poziom3,
                Sort4 = acc.Poziom4,
                Sort5 = acc.Poziom5
            };
        }

        /// <summary>
        /// The accounts shown for one filter: those on the filter's level that lie under the
        /// parent account (under every synthetic account when there is no parent), each joined
        /// with the postings under it to tell whether an account below it has postings.
        /// </summary>
        private static Task<List<ExtendedAccountInfo>> GetAccounts(
            FkApiDbContext context, AccountingTurnoverQueryFilter filter, CancellationToken cancellationToken)
        {
            // Expression telling whether a posting belongs to an account below the given one at
            // the searched level; the Invoke in the projection below is inlined into SQL by
            // LinqKit, which needs AsExpandable on the source.
            Expression<Func<RecordsForTurnovers, AccountsEntity, bool>> isRecordOfChild =
                FilterExpressionHelper.GetAllChildAccountsSubExpression<RecordsForTurnovers>(filter.LevelToSearch);

            // Read without tracking; the filters AttachFilters set on this context narrow both
            // Accounts and RecordsForTurnovers, so the joined postings are already limited to the
            // chosen year, period, buffer, transfer and currency.
            var joined = context.Accounts.AsNoTracking().AsExpandable()
                .FilterAllChildAccounts(filter.ParentAccountSort)
                .FilterNextLevelChildAccounts(filter.LevelToSearch)
                .GroupJoinByLevel(filter.LevelToSearch, context.RecordsForTurnovers, (acc, records) => new { acc, records });
            // "Nieaktywne" are the accounts with no postings under them ("Aktywne" are those with
            // amounts); the other kinds take every account.
            if (filter.Kind == AccountingTurnoverQueryFilter.AccountKindEnum.Inactive)
            {
                // Applied before the projection, because the projection no longer carries the
                // records collection.
                joined = joined.Where(x => !x.records.Any());
            }

            // CzyKontoPozabilansowe is true for Typ 0, the type FormatResults names
            // "pozabilansowe"; CzyMaAktywneDzieci is computed in SQL over the joined postings.
            IQueryable<ExtendedAccountInfo> accounts = joined.Select(x => new ExtendedAccountInfo
                {
                    RokId = x.acc.RokId,
                    Syntetyka = x.acc.Syntetyka,
                    Poziom1 = x.acc.Poziom1,
                    Poziom2 = x.acc.Poziom2,
                    Poziom3 = x.acc.Poziom3,
                    Poziom4 = x.acc.Poziom4,
                    Poziom5 = x.acc.Poziom5,
                    NazwaKonta = x.acc.NazwaKonta,
                    TypKonta = x.acc.Typ,
                    PodtypKonta = x.acc.PodTyp,
                    CzyKontoPozabilansowe = x.acc.Typ == 0,
                    TypNastepnegoPoziomu = x.acc.TypPoziomu,
                    Listek = x.acc.Listek,
                    CzyMaAktywneDzieci = x.records.Any(rec => isRecordOfChild.Invoke(rec, x.acc))
                });

            // Runs as one SQL query; an empty list means no account of the level passed the
            // filters.
            return AsDbQuery(context, accounts).ToListAsync(cancellationToken);
        }

        /// <summary>
        /// In a foreign currency the amounts are currency amounts: the postings' WKwota and the
        /// currency BO/OR of records and transactions (the BO/OR of accounts has no currency).
        /// </summary>
        private static IQueryable<AccountCalculations> GetForeignCurrencyFullQuery(
            FkApiDbContext context, AccountingTurnoverQueryFilter queryFilter)
        {
            // AttachFilters has already limited postings, record BOOR and transaction BOOR rows to
            // filter.ForeignCurrency, so every summed amount is in that one currency.
            return SumCalculations(context, queryFilter,
                GetSummedRecordsQueryable(context, queryFilter, x => x.WKwota)
                    .Concat(GetBoorRecordsQueryable(context, queryFilter, x => x.CurrencyDebitAmount, x => x.CurrencyCreditAmount))
                    .Concat(GetBoorTransactionsQueryable(context, queryFilter, x => x.CurrencyDebitAmount, x => x.CurrencyCreditAmount)));
        }

        /// <summary>
        /// In zł the amounts are the postings' Kwota (AttachFilters keeps only postings without a
        /// currency) and the BO/OR of accounts.
        /// </summary>
        private static IQueryable<AccountCalculations> GetZlCurrencyFullQuery(
            FkApiDbContext context, AccountingTurnoverQueryFilter queryFilter)
        {
            // Record and transaction BOOR rows do not enter in this mode at all; only postings
            // without a currency and the accounts' BOOR rows are summed.
            return SumCalculations(context, queryFilter,
                GetSummedRecordsQueryable(context, queryFilter, x => x.Kwota)
                    .Concat(GetBoorAccountsQueryable(context, queryFilter)));
        }

        /// <summary>
        /// In all currencies the amounts are in zł: the postings' Kwota, the BO/OR of accounts and
        /// the zł BO/OR of records and transactions.
        /// </summary>
        private static IQueryable<AccountCalculations> GetAllCurrencyFullQuery(
            FkApiDbContext context, AccountingTurnoverQueryFilter queryFilter)
        {
            // No currency limit is attached in this mode, so postings of every currency are summed
            // by their Kwota together with all three BOOR sources.
            return SumCalculations(context, queryFilter,
                GetSummedRecordsQueryable(context, queryFilter, x => x.Kwota)
                    .Concat(GetBoorAccountsQueryable(context, queryFilter))
                    .Concat(GetBoorRecordsQueryable(context, queryFilter, x => x.BODebitAmount, x => x.BOCreditAmount))
                    .Concat(GetBoorTransactionsQueryable(context, queryFilter, x => x.BODebitAmount, x => x.BOCreditAmount)));
        }

        /// <summary>
        /// Folds the union's parts into one row per account of the filter's level: levels below
        /// it count as 0, so an analytic account's amounts add up in its parent. The opening
        /// balance is BO of accounts, records and transactions; the period turnover adds their OR
        /// of the period, the year's turnover their OR up to PeriodTo; the balance is BO plus the
        /// year's turnover.
        /// </summary>
        private static IQueryable<AccountCalculations> SumCalculations(
            FkApiDbContext context, AccountingTurnoverQueryFilter queryFilter, IQueryable<AccountingTurnoversCalculationUnion> union)
        {
            // Each level key comes from FilterExpressionHelper.GetAccountLevel for the searched
            // level and the level number. With LevelToSearch 1, for example, rows of 200-01-03 and
            // 200-01-05 both get the key of 200-01, so their sums add up there.
            var level1 = FilterExpressionHelper.GetAccountLevel<AccountCalculations>(queryFilter.LevelToSearch, 1, x => x.Sort1);
            var level2 = FilterExpressionHelper.GetAccountLevel<AccountCalculations>(queryFilter.LevelToSearch, 2, x => x.Sort2);
            var level3 = FilterExpressionHelper.GetAccountLevel<AccountCalculations>(queryFilter.LevelToSearch, 3, x => x.Sort3);
            var level4 = FilterExpressionHelper.GetAccountLevel<AccountCalculations>(queryFilter.LevelToSearch, 4, x => x.Sort4);
            var level5 = FilterExpressionHelper.GetAccountLevel<AccountCalculations>(queryFilter.LevelToSearch, 5, x => x.Sort5);

            // AsExpandable lets LinqKit inline the level expressions' Invoke and the Compile()
            // calls nested in the union's parts before EF translates the query. Each union row
            // carries values from one part only: the A, R and T columns come from the accounts,
            // records and transactions BOOR parts. Period turnover uses the accounts' _WithPeriod
            // OR and the year's turnover their full OR. Records and transactions give the same OR
            // to both. Example: BO 100 from accounts, DebitAmountYTD 40 and records OR 10 give
            // DebitBalance 150.
            IQueryable<AccountCalculations> sums = union.AsExpandable()
                .Select(x => new AccountCalculations
                {
                    YearId = x.RokId,
                    DebitOpeningBalance = x.BODebitAmountA + x.BODebitAmountR + x.BODebitAmountT,
                    CreditOpeningBalance = x.BOCreditAmountA + x.BOCreditAmountR + x.BOCreditAmountT,
                    DebitAmount = x.DebitAmount + x.ORDebitAmountA_WithPeriod + x.ORDebitAmountR + x.ORDebitAmountT,
                    CreditAmount = x.CreditAmount + x.ORCreditAmountA_WithPeriod + x.ORCreditAmountR + x.ORCreditAmountT,
                    DebitAmountYTD = x.DebitAmountYTD + x.ORDebitAmountA + x.ORDebitAmountR + x.ORDebitAmountT,
                    CreditAmountYTD = x.CreditAmountYTD + x.ORCreditAmountA + x.ORCreditAmountR + x.ORCreditAmountT,
                    DebitBalance = x.BODebitAmountA + x.BODebitAmountR + x.BODebitAmountT + x.DebitAmountYTD + x.ORDebitAmountA + x.ORDebitAmountR + x.ORDebitAmountT,
                    CreditBalance = x.BOCreditAmountA + x.BOCreditAmountR + x.BOCreditAmountT + x.CreditAmountYTD + x.ORCreditAmountA + x.ORCreditAmountR + x.ORCreditAmountT,
                    Sort0 = x.Syntetyka,
                    Sort1 = x.Poziom1,
                    Sort2 = x.Poziom2,
                    Sort3 = x.Poziom3,
                    Sort4 = x.Poziom4,
                    Sort5 = x.Poziom5,
                    Remark = x.Remark
                })
                .GroupBy(x => new
                {
                    x.YearId,
                    x.Sort0,
                    Sort1 = level1.Invoke(x),
                    Sort2 = level2.Invoke(x),
                    Sort3 = level3.Invoke(x),
                    Sort4 = level4.Invoke(x),
                    Sort5 = level5.Invoke(x)
                })
                .Select(g => new AccountCalculations
                {
                    YearId = g.Key.YearId,
                    DebitOpeningBalance = g.Sum(x => x.DebitOpeningBalance),
                    CreditOpeningBalance = g.Sum(x => x.CreditOpeningBalance),
                    DebitAmount = g.Sum(x => x.DebitAmount),
                    CreditAmount = g.Sum(x => x.CreditAmount),
                    DebitAmountYTD = g.Sum(x => x.DebitAmountYTD),
                    CreditAmountYTD = g.Sum(x => x.CreditAmountYTD),
                    DebitBalance = g.Sum(x => x.DebitBalance),
                    CreditBalance = g.Sum(x => x.CreditBalance),
                    Sort0 = g.Key.Sort0,
                    Sort1 = g.Key.Sort1,
                    Sort2 = g.Key.Sort2,
                    Sort3 = g.Key.Sort3,
                    Sort4 = g.Key.Sort4,
                    Sort5 = g.Key.Sort5,
                    Remark = g.Max(x => x.Remark)
                });

            // Returned through AsDbQuery so ExecuteAggregates can call ToListAsync on it; the
            // group's Remark is its maximum, so one flagged row flags the whole account.
            return AsDbQuery(context, sums);
        }

        /// <summary>
        /// LinqKit.Core's expandable query cannot be read asynchronously; its expression, already
        /// expanded, is run on the context's own EF provider instead.
        /// </summary>
        private static IQueryable<T> AsDbQuery<T>(FkApiDbContext context, IQueryable<T> expandedQuery)
        {
            // UniqueValidRecordAccountNumbers serves only to reach the context's query provider;
            // CreateQuery builds a new query from the given expression, so the set used here does
            // not change what is read.
            return ((IQueryable)context.UniqueValidRecordAccountNumbers).Provider.CreateQuery<T>(expandedQuery.Expression);
        }

        /// <summary>
        /// Sums posting amounts per full account key (year, Syntetyka and five levels) in four
        /// windows: debit and credit from PeriodFrom, and debit and credit for the whole year. The
        /// year and PeriodTo limits come from AttachFilters, so the whole-year sums also end at
        /// PeriodTo. kwotaExpression picks the amount column, Kwota or WKwota.
        /// </summary>
        private static IQueryable<AccountingTurnoversCalculationUnion> GetSummedRecordsQueryable(FkApiDbContext context, AccountingTurnoverQueryFilter queryFilter, Expression<Func<RecordsForTurnovers, decimal>> kwotaExpression)
        {
            // Rows with Strona 0 fill the debit column and Strona 1 the credit column.
            // kwotaExpression.Compile() is not run in memory: LinqKit's expansion puts the
            // expression in its place so the sum is done in SQL.
            var debitForPeriod = context.RecordsForTurnovers.AsNoTracking().AsExpandable().FilterAllChildAccounts(queryFilter.ParentAccountSort)
                .Where(x => x.Strona.Equals((short)0) && x.DataOkr >= queryFilter.PeriodFrom)
                .GroupBy(x => new { x.RokId, x.Syntetyka, x.Poziom1, x.Poziom2, x.Poziom3, x.Poziom4, x.Poziom5 })
                .Select(record => new
                {
                    record.Key.RokId,
                    record.Key.Syntetyka,
                    record.Key.Poziom1,
                    record.Key.Poziom2,
                    record.Key.Poziom3,
                    record.Key.Poziom4,
                    record.Key.Poziom5,
                    DebitAmount = record.Sum(kwotaExpression.Compile()),
                    CreditAmount = 0m,
                    DebitAmountYTD = 0m,
                    CreditAmountYTD = 0m
                });

            // Credit counterpart of debitForPeriod; its projection is written in the Concat below.
            var creditForPeriod = context.RecordsForTurnovers.AsNoTracking().AsExpandable().FilterAllChildAccounts(queryFilter.ParentAccountSort)
                 .Where(x => x.Strona.Equals((short)1) && x.DataOkr >= queryFilter.PeriodFrom)
                 .GroupBy(x => new { x.RokId, x.Syntetyka, x.Poziom1, x.Poziom2, x.Poziom3, x.Poziom4, x.Poziom5 });

            // No lower date bound: the year filter and PeriodTo from AttachFilters make this the
            // year's turnover up to PeriodTo.
            var debitYearToDate = context.RecordsForTurnovers.AsNoTracking().AsExpandable().FilterAllChildAccounts(queryFilter.ParentAccountSort)
             .Where(x => x.Strona.Equals((short)0))
             .GroupBy(x => new { x.RokId, x.Syntetyka, x.Poziom1, x.Poziom2, x.Poziom3, x.Poziom4, x.Poziom5 });

            // Credit counterpart of debitYearToDate.
            var creditYearToDate = context.RecordsForTurnovers.AsNoTracking().AsExpandable().FilterAllChildAccounts(queryFilter.ParentAccountSort)
                .Where(x => x.Strona.Equals((short)1))
                .GroupBy(x => new { x.RokId, x.Syntetyka, x.Poziom1, x.Poziom2, x.Poziom3, x.Poziom4, x.Poziom5 });

            // Concat becomes UNION ALL, and every part must project the same members with the same
            // names, types and order, which is why each sets its unused amounts to 0m. An account
            // with postings in only one window still appears, with zeros in the other columns.
            var amountsUnion = debitForPeriod
                .Concat(creditForPeriod.Select(record => new
                {
                    record.Key.RokId,
                    record.Key.Syntetyka,
                    record.Key.Poziom1,
                    record.Key.Poziom2,
                    record.Key.Poziom3,
                    record.Key.Poziom4,
                    record.Key.Poziom5,
                    DebitAmount = 0m,
                    CreditAmount = record.Sum(kwotaExpression.Compile()),
                    DebitAmountYTD = 0m,
                    CreditAmountYTD = 0m
                }))
                .Concat(debitYearToDate.Select(record => new
                {
                    record.Key.RokId,
                    record.Key.Syntetyka,
                    record.Key.Poziom1,
                    record.Key.Poziom2,
                    record.Key.Poziom3,
                    record.Key.Poziom4,
                    record.Key.Poziom5,
                    DebitAmount = 0m,
                    CreditAmount = 0m,
                    DebitAmountYTD = record.Sum(kwotaExpression.Compile()),
                    CreditAmountYTD = 0m
                }))
                .Concat(creditYearToDate.Select(record => new
                {
                    record.Key.RokId,
                    record.Key.Syntetyka,
                    record.Key.Poziom1,
                    record.Key.Poziom2,
                    record.Key.Poziom3,
                    record.Key.Poziom4,
                    record.Key.Poziom5,
                    DebitAmount = 0m,
                    CreditAmount = 0m,
                    DebitAmountYTD = 0m,
                    CreditAmountYTD = record.Sum(kwotaExpression.Compile())
                }));

            // Folds the up to four rows per account into one, e.g. debit for period 20, debit for
            // year 90 and credit for year 35 give one row 20, 0, 90, 35.
            var sumsForAccounts =
                    amountsUnion.GroupBy(x => new { x.RokId, x.Syntetyka, x.Poziom1, x.Poziom2, x.Poziom3, x.Poziom4, x.Poziom5 }).Select(prv => new { prv.Key.RokId, prv.Key.Syntetyka, prv.Key.Poziom1, prv.Key.Poziom2, prv.Key.Poziom3, prv.Key.Poziom4, prv.Key.Poziom5, DebitAmount = prv.Sum(x => x.DebitAmount), CreditAmount = prv.Sum(x => x.CreditAmount), DebitAmountYTD = prv.Sum(x => x.DebitAmountYTD), CreditAmountYTD = prv.Sum(x => x.CreditAmountYTD) });

            // Set of valid account numbers; the inner join below drops the sums of any account key
            // missing from it.
            var uniqueValidAccounts = context.UniqueValidRecordAccountNumbers.AsNoTracking();

            // The (decimal?) casts with ?? 0m turn a SQL NULL sum into 0. Remark is 1 when the
            // matched account is not a last-level one (Listek not true), which marks postings
            // sitting on an account with levels below it.
            var query = sumsForAccounts.Join(
                uniqueValidAccounts,
                summed => new { summed.RokId, summed.Syntetyka, summed.Poziom1, summed.Poziom2, summed.Poziom3, summed.Poziom4, summed.Poziom5 },
                acc => new { acc.RokId, acc.Syntetyka, acc.Poziom1, acc.Poziom2, acc.Poziom3, acc.Poziom4, acc.Poziom5 },
                (summed, acc) => new
                {
                    RokId = summed.RokId,
                    Syntetyka = summed.Syntetyka,
                    Poziom1 = summed.Poziom1,
                    Poziom2 = summed.Poziom2,
                    Poziom3 = summed.Poziom3,
                    Poziom4 = summed.Poziom4,
                    Poziom5 = summed.Poziom5,
                    DebitAmount = (decimal?)summed.DebitAmount ?? 0m,
                    CreditAmount = (decimal?)summed.CreditAmount ?? 0m,
                    DebitAmountYTD = (decimal?)summed.DebitAmountYTD ?? 0m,
                    CreditAmountYTD = (decimal?)summed.CreditAmountYTD ?? 0m,
                    Remark = acc.Listek == true ? 0 : 1
                }
            );


            // Widens the rows to the shared union shape; every BOOR column is 0 here, so
            // SumCalculations counts nothing twice.
            return query.Select(prv => new AccountingTurnoversCalculationUnion()
            {
                RokId = prv.RokId,
                Syntetyka = prv.Syntetyka,
                Poziom1 = prv.Poziom1,
                Poziom2 = prv.Poziom2,
                Poziom3 = prv.Poziom3,
                Poziom4 = prv.Poziom4,
                Poziom5 = prv.Poziom5,
                DebitAmount = prv.DebitAmount,
                CreditAmount = prv.CreditAmount,
                DebitAmountYTD = prv.DebitAmountYTD,
                CreditAmountYTD = prv.CreditAmountYTD,
                BODebitAmountA = 0,
                BOCreditAmountA = 0,
                ORDebitAmountA = 0,
                ORCreditAmountA = 0,
                ORDebitAmountA_WithPeriod = 0,
                ORCreditAmountA_WithPeriod = 0,
                BODebitAmountR = 0,
                BOCreditAmountR = 0,
                ORDebitAmountR = 0,
                ORCreditAmountR = 0,
                BODebitAmountT = 0,
                BOCreditAmountT = 0,
                ORDebitAmountT = 0,
                ORCreditAmountT = 0,
                Remark = prv.Remark
            });
        }

        /// <summary>
        /// Two grouped parts over the accounts' BOOR rows, already limited by AttachFilters to the
        /// year, the accounts and OperationDate up to PeriodTo. The first sums BO and OR of all
        /// those rows into the A columns. The second sums OR only of rows from PeriodFrom into the
        /// _WithPeriod columns. Example: OR debit 30 in March and 20 in May, with PeriodFrom in
        /// April, give ORDebitAmountA 50 and ORDebitAmountA_WithPeriod 20.
        /// </summary>
        private static IQueryable<AccountingTurnoversCalculationUnion> GetBoorAccountsQueryable(FkApiDbContext context,
            AccountingTurnoverQueryFilter queryFilter)
        {
            // Concat of two anonymous projections needs identical member lists, hence the zero
            // columns in each part; the final Select widens them to the full union shape with
            // Remark 0, so these rows never flag an account.
            IQueryable<AccountingTurnoversCalculationUnion> boorPartUnionAllQueryable =
                context.AccountingTurnoversBoorAccounts.AsNoTracking()
                    .FilterAllChildAccounts(queryFilter.ParentAccountSort)
                    .GroupBy(accBoor => new
                    {
                        accBoor.RokId,
                        accBoor.Syntetyka,
                        accBoor.Poziom1,
                        accBoor.Poziom2,
                        accBoor.Poziom3,
                        accBoor.Poziom4,
                        accBoor.Poziom5
                    })
                    .Select(accBoor => new
                    {
                        accBoor.Key.RokId,
                        accBoor.Key.Syntetyka,
                        accBoor.Key.Poziom1,
                        accBoor.Key.Poziom2,
                        accBoor.Key.Poziom3,
                        accBoor.Key.Poziom4,
                        accBoor.Key.Poziom5,
                        BODebitAmountA = accBoor.Sum(x => x.BODebitAmount),
                        BOCreditAmountA = accBoor.Sum(x => x.BOCreditAmount),
                        ORDebitAmountA = accBoor.Sum(x => x.ORDebitAmount),
                        ORCreditAmountA = accBoor.Sum(x => x.ORCreditAmount),
                        ORDebitAmountA_WithPeriod = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        ORCreditAmountA_WithPeriod = 0.0M //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                    })
                    .Concat(context.AccountingTurnoversBoorAccounts.AsNoTracking()
                        .FilterAllChildAccounts(queryFilter.ParentAccountSort)
                        .Where(x => x.OperationDate >= queryFilter.PeriodFrom)
                        .GroupBy(accBoor => new
                        {
                            accBoor.RokId,
                            accBoor.Syntetyka,
                            accBoor.Poziom1,
                            accBoor.Poziom2,
                            accBoor.Poziom3,
                            accBoor.Poziom4,
                            accBoor.Poziom5
                        })
                        .Select(accBoor => new
                        {
                            accBoor.Key.RokId,
                            accBoor.Key.Syntetyka,
                            accBoor.Key.Poziom1,
                            accBoor.Key.Poziom2,
                            accBoor.Key.Poziom3,
                            accBoor.Key.Poziom4,
                            accBoor.Key.Poziom5,
                            BODebitAmountA = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                            BOCreditAmountA = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                            ORDebitAmountA = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                            ORCreditAmountA = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                            ORDebitAmountA_WithPeriod = accBoor.Sum(x => x.ORDebitAmount),
                            ORCreditAmountA_WithPeriod = accBoor.Sum(x => x.ORCreditAmount)
                        }))
                    .Select(accBoor => new AccountingTurnoversCalculationUnion
                    {
                        RokId = accBoor.RokId,
                        Syntetyka = accBoor.Syntetyka,
                        Poziom1 = accBoor.Poziom1,
                        Poziom2 = accBoor.Poziom2,
                        Poziom3 = accBoor.Poziom3,
                        Poziom4 = accBoor.Poziom4,
                        Poziom5 = accBoor.Poziom5,
                        DebitAmount = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        CreditAmount = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        DebitAmountYTD = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        CreditAmountYTD = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        BODebitAmountA = (decimal?)accBoor.BODebitAmountA ?? 0.0M,
                        BOCreditAmountA = (decimal?)accBoor.BOCreditAmountA ?? 0.0M,
                        ORDebitAmountA = (decimal?)accBoor.ORDebitAmountA ?? 0.0M,
                        ORCreditAmountA = (decimal?)accBoor.ORCreditAmountA ?? 0.0M,
                        ORDebitAmountA_WithPeriod = (decimal?)accBoor.ORDebitAmountA_WithPeriod ?? 0.0M,
                        ORCreditAmountA_WithPeriod = (decimal?)accBoor.ORCreditAmountA_WithPeriod ?? 0.0M,                        
                        BODebitAmountR = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        BOCreditAmountR = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        ORDebitAmountR = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        ORCreditAmountR = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        BODebitAmountT = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        BOCreditAmountT = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        ORDebitAmountT = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        ORCreditAmountT = 0.0M, //obliczenie w mapowaniu wartości dla sumy sald w TreeCardIndex
                        Remark = 0
                    });

            return boorPartUnionAllQueryable;
        }

        /// <summary>
        /// Record BOOR rows split by Kind: BO rows of the year up to PeriodTo fill the opening
        /// columns, and OR rows between PeriodFrom and PeriodTo fill the turnover columns.
        /// debitExpression and creditExpression choose the amount pair to sum, either the currency
        /// pair or the BO pair, as passed by the callers.
        /// </summary>
        private static IQueryable<AccountingTurnoversCalculationUnion> GetBoorRecordsQueryable(FkApiDbContext context, AccountingTurnoverQueryFilter queryFilter,
            Expression<Func<AccountingTurnoversBOOR_Records, decimal>> debitExpression,
            Expression<Func<AccountingTurnoversBOOR_Records, decimal>> creditExpression)
        {
            // Compile() here is expanded by LinqKit through the AsExpandable that SumCalculations
            // puts on the whole union.
            var initBoorsQuery = context.AccountingTurnoversBoorRecords.AsNoTracking().FilterAllChildAccounts(queryFilter.ParentAccountSort)
              .Where(x => x.Kind == BOORTypeEnum.BO)
              .GroupBy(recordsBoor => new
              {
                  recordsBoor.RokId,
                  recordsBoor.Syntetyka,
                  recordsBoor.Poziom1,
                  recordsBoor.Poziom2,
                  recordsBoor.Poziom3,
                  recordsBoor.Poziom4,
                  recordsBoor.Poziom5
              })
              .Select(recordsBoor => new
              {
                  recordsBoor.Key.RokId,
                  recordsBoor.Key.Syntetyka,
                  recordsBoor.Key.Poziom1,
                  recordsBoor.Key.Poziom2,
                  recordsBoor.Key.Poziom3,
                  recordsBoor.Key.Poziom4,
                  recordsBoor.Key.Poziom5,
                  BODebitAmountR = recordsBoor.Sum(debitExpression.Compile()),
                  BOCreditAmountR = recordsBoor.Sum(creditExpression.Compile()),
                  ORDebitAmountR = 0m,
                  ORCreditAmountR = 0m
              });

            // Because this part already starts at PeriodFrom, SumCalculations adds the same OR
            // value to both the period turnover and the year's turnover.
            var orBoorQuery = context.AccountingTurnoversBoorRecords.AsNoTracking().FilterAllChildAccounts(queryFilter.ParentAccountSort)
                .Where(x => x.OperationDate >= queryFilter.PeriodFrom
                                && x.OperationDate <= queryFilter.PeriodTo
                                && x.Kind == BOORTypeEnum.OR)
              .GroupBy(recordsBoor => new
              {
                  recordsBoor.RokId,
                  recordsBoor.Syntetyka,
                  recordsBoor.Poziom1,
                  recordsBoor.Poziom2,
                  recordsBoor.Poziom3,
                  recordsBoor.Poziom4,
                  recordsBoor.Poziom5
              })
              .Select(recordsBoor => new
              {
                  recordsBoor.Key.RokId,
                  recordsBoor.Key.Syntetyka,
                  recordsBoor.Key.Poziom1,
                  recordsBoor.Key.Poziom2,
                  recordsBoor.Key.Poziom3,
                  recordsBoor.Key.Poziom4,
                  recordsBoor.Key.Poziom5,
                  BODebitAmountR = 0m,
                  BOCreditAmountR = 0m,
                  ORDebitAmountR = recordsBoor.Sum(debitExpression.Compile()),
                  ORCreditAmountR = recordsBoor.Sum(creditExpression.Compile()),
              });


            // Only the R columns are filled; Remark 0 keeps these rows from raising the account's
            // Remark.
            var query = initBoorsQuery.Concat(orBoorQuery).Select(recordsBoor => new AccountingTurnoversCalculationUnion
            {
                RokId = recordsBoor.RokId,
                Syntetyka = recordsBoor.Syntetyka,
                Poziom1 = recordsBoor.Poziom1,
                Poziom2 = recordsBoor.Poziom2,
                Poziom3 = recordsBoor.Poziom3,
                Poziom4 = recordsBoor.Poziom4,
                Poziom5 = recordsBoor.Poziom5,
                DebitAmount = 0,
                CreditAmount = 0,
                DebitAmountYTD = 0,
                CreditAmountYTD = 0,
                BODebitAmountA = 0,
                BOCreditAmountA = 0,
                ORDebitAmountA = 0,
                ORCreditAmountA = 0,
                ORDebitAmountA_WithPeriod = 0,
                ORCreditAmountA_WithPeriod = 0,
                BODebitAmountR = (decimal?)recordsBoor.BODebitAmountR ?? 0,
                BOCreditAmountR = (decimal?)recordsBoor.BOCreditAmountR ?? 0,
                ORDebitAmountR = (decimal?)recordsBoor.ORDebitAmountR ?? 0,
                ORCreditAmountR = (decimal?)recordsBoor.ORCreditAmountR ?? 0,
                BODebitAmountT = 0,
                BOCreditAmountT = 0,
                ORDebitAmountT = 0,
                ORCreditAmountT = 0,
                Remark = 0,
            });

            return query;
        }

        #region Helper methods

        /// <summary>
        /// Same two-part pattern as GetBoorRecordsQueryable, for transaction BOOR rows, filling the
        /// T columns: BO rows of the year up to PeriodTo, and OR rows between PeriodFrom and
        /// PeriodTo.
        /// </summary>
        private static IQueryable<AccountingTurnoversCalculationUnion> GetBoorTransactionsQueryable(FkApiDbContext context, AccountingTurnoverQueryFilter queryFilter, System.Linq.Expressions.Expression<Func<AccountingTurnoversBOOR_Transactions, Decimal>> debitExpression, System.Linq.Expressions.Expression<Func<AccountingTurnoversBOOR_Transactions, Decimal>> creditExpression)
        {
            //=================================
            // Wyliczanie sald początkowych BO

            //Obroty BO do okresu od...
            IQueryable<AccountingTurnoversBOOR_Transactions> query_BOBeforePeriodTran = context.AccountingTurnoversBoorTransactions.AsNoTracking().FilterAllChildAccounts(queryFilter.ParentAccountSort)
            .Where(x => x.Kind == BOORTypeEnum.BO);

            // Per-account BO sums; the OR columns are 0m so this part fits the Concat below.
            var groupBOBeforePeriodTran = query_BOBeforePeriodTran.GroupBy(tranBoor =>
            new
            {
                tranBoor.RokId,
                tranBoor.Syntetyka,
                tranBoor.Poziom1,
                tranBoor.Poziom2,
                tranBoor.Poziom3,
                tranBoor.Poziom4,
                tranBoor.Poziom5,
            }
            )
            .Select(tranBoor => new
            {
                RokId = tranBoor.Key.RokId,
                Syntetyka = tranBoor.Key.Syntetyka,
                Poziom1 = tranBoor.Key.Poziom1,
                Poziom2 = tranBoor.Key.Poziom2,
                Poziom3 = tranBoor.Key.Poziom3,
                Poziom4 = tranBoor.Key.Poziom4,
                Poziom5 = tranBoor.Key.Poziom5,

                BODebitAmountT = tranBoor.Sum(debitExpression.Compile()),
                BOCreditAmountT = tranBoor.Sum(creditExpression.Compile()),
                ORDebitAmountT = 0m,
                ORCreditAmountT = 0m
            }
        );

            //Obroty OR za cały okres od...
            IQueryable<AccountingTurnoversBOOR_Transactions> queryBR_ALL_Tran = context.AccountingTurnoversBoorTransactions.AsNoTracking().FilterAllChildAccounts(queryFilter.ParentAccountSort)
            .Where(x => x.OperationDate >= queryFilter.PeriodFrom && x.OperationDate <= queryFilter.PeriodTo &&
            x.Kind == BOORTypeEnum.OR
            );

            // Per-account OR sums within the period window; the BO columns are 0m.
            var groupBRAllTran = queryBR_ALL_Tran.GroupBy(tranBoor =>
            new
            {
                tranBoor.RokId,
                tranBoor.Syntetyka,
                tranBoor.Poziom1,
                tranBoor.Poziom2,
                tranBoor.Poziom3,
                tranBoor.Poziom4,
                tranBoor.Poziom5,
            }
            )
            .Select(tranBoor => new
            {
                RokId = tranBoor.Key.RokId,
                Syntetyka = tranBoor.Key.Syntetyka,
                Poziom1 = tranBoor.Key.Poziom1,
                Poziom2 = tranBoor.Key.Poziom2,
                Poziom3 = tranBoor.Key.Poziom3,
                Poziom4 = tranBoor.Key.Poziom4,
                Poziom5 = tranBoor.Key.Poziom5,

                BODebitAmountT = 0m,
                BOCreditAmountT = 0m,
                ORDebitAmountT = tranBoor.Sum(debitExpression.Compile()),
                ORCreditAmountT = tranBoor.Sum(creditExpression.Compile())
            }
        );


            // The first two Selects copy both parts field by field into one anonymous shape so
            // they can be concatenated; the last widens it to the union shape with all other
            // columns 0m and Remark 0.
            return groupBOBeforePeriodTran.Select(tranBoor => new
            {
                RokId = tranBoor.RokId,
                Syntetyka = tranBoor.Syntetyka,
                Poziom1 = tranBoor.Poziom1,
                Poziom2 = tranBoor.Poziom2,
                Poziom3 = tranBoor.Poziom3,
                Poziom4 = tranBoor.Poziom4,
                Poziom5 = tranBoor.Poziom5,

                BODebitAmountT = tranBoor.BODebitAmountT,
                BOCreditAmountT = tranBoor.BOCreditAmountT,
                ORDebitAmountT = tranBoor.ORDebitAmountT,
                ORCreditAmountT = tranBoor.ORCreditAmountT
            }
            )
            .Concat(
            groupBRAllTran.Select(tranBoor => new
            {
                RokId = tranBoor.RokId,
                Syntetyka = tranBoor.Syntetyka,
                Poziom1 = tranBoor.Poziom1,
                Poziom2 = tranBoor.Poziom2,
                Poziom3 = tranBoor.Poziom3,
                Poziom4 = tranBoor.Poziom4,
                Poziom5 = tranBoor.Poziom5,

                BODebitAmountT = tranBoor.BODebitAmountT,
                BOCreditAmountT = tranBoor.BOCreditAmountT,
                ORDebitAmountT = tranBoor.ORDebitAmountT,
                ORCreditAmountT = tranBoor.ORCreditAmountT
            }
            )
            )
            .Select(tranBoor => new AccountingTurnoversCalculationUnion
            {
                RokId = tranBoor.RokId,
                Syntetyka = tranBoor.Syntetyka,
                Poziom1 = tranBoor.Poziom1,
                Poziom2 = tranBoor.Poziom2,
                Poziom3 = tranBoor.Poziom3,
                Poziom4 = tranBoor.Poziom4,
                Poziom5 = tranBoor.Poziom5,

                DebitAmount = 0m,
                CreditAmount = 0m,
                DebitAmountYTD = 0m,
                CreditAmountYTD = 0m,

                BODebitAmountA = 0m,
                BOCreditAmountA = 0m,
                ORDebitAmountA = 0m,
                ORCreditAmountA = 0m,

                ORDebitAmountA_WithPeriod = 0m,
                ORCreditAmountA_WithPeriod = 0m,

                BODebitAmountR = 0m,
                BOCreditAmountR = 0m,
                ORDebitAmountR = 0m,
                ORCreditAmountR = 0m,

                BODebitAmountT = (decimal?)tranBoor.BODebitAmountT ?? 0m,
                BOCreditAmountT = (decimal?)tranBoor.BOCreditAmountT ?? 0m,
                ORDebitAmountT = (decimal?)tranBoor.ORDebitAmountT ?? 0m,
                ORCreditAmountT = (decimal?)tranBoor.ORCreditAmountT ?? 0m,

                Remark = 0,
            }
        );

        }



        #endregion Helper methods

        /// <summary>
        /// Wraps a name in square brackets, cutting it to maxLength characters plus "..." when
        /// longer: with maxLength 3, "Kasa" gives "[Kas...]". A null name gives "[]", since the
        /// lifted length comparison is false and concatenation treats null as empty.
        /// </summary>
        private static string FormatAccountName(string accountName, int maxLength = 999)
        {
            return "["+(accountName?.Length > maxLength
                ? accountName.Substring(0, maxLength) + "..."
                : accountName)+new String(']', 1);
        }

        /// <summary>
        /// Adds EF Plus instance filters to this context: later queries on these entity sets
        /// through this context get them, and several filters on one set all apply, which is why
        /// each query filter needs a fresh context. The year and account limits go on all five
        /// sets; the other limits go only on the sets listed.
        /// </summary>
        private static void AttachFilters(FkApiDbContext context, AccountingTurnoverQueryFilter filter)
        {
            // filter.YearId is what limits the rows here; the rokId read in the read methods
            // reaches it only through CreateAccountingTurnoverQueryFilters.
            context.Filter<AccountsEntity>(x => x.Where(y => y.RokId.Equals(filter.YearId)));
            context.Filter<RecordsForTurnovers>(x => x.Where(y => y.RokId.Equals(filter.YearId)));
            context.Filter<AccountingTurnoversBOOR_Accounts>(x => x.Where(y => y.RokId.Equals(filter.YearId)));
            context.Filter<AccountingTurnoversBOOR_Transactions>(x => x.Where(y => y.RokId.Equals(filter.YearId)));
            context.Filter<AccountingTurnoversBOOR_Records>(x => x.Where(y => y.RokId.Equals(filter.YearId)));
            
            // The same account selection is put on all five sets, so accounts, postings and BOOR
            // rows cover the same accounts.
            context.Filter<AccountsEntity>(
                    x => x.FilterAccountsToSearch(filter.AccountFilters));
            context.Filter<RecordsForTurnovers>(
                x=>x.FilterAccountsToSearch(filter.AccountFilters));
            context.Filter<AccountingTurnoversBOOR_Accounts>(
                x=>x.FilterAccountsToSearch(filter.AccountFilters));
            context.Filter<AccountingTurnoversBOOR_Transactions>(
                x=>x.FilterAccountsToSearch(filter.AccountFilters));
            context.Filter<AccountingTurnoversBOOR_Records>(
                x=>x.FilterAccountsToSearch(filter.AccountFilters));

            #region [ QUERY_FILTER_BUFFER ]

            
            // Zrodlo 0 is always kept and WithBuffer adds 1; Contains over the list becomes an SQL
            // IN.
            var withBuffer = new List<byte> { 0 };
            if (filter.WithBuffer)
            {
                withBuffer.Add(1);
            }

            context.Filter<RecordsForTurnovers>(x =>
                x.Where(y => withBuffer.Contains(y.Zrodlo))
            );
            #endregion
            #region [ QUERY_FILTER_PERIODTO ]

            // PeriodTo is the common upper bound for postings and all three BOOR sets; the lower
            // bound PeriodFrom is applied only in the period parts of the aggregate queries.
            context.Filter<RecordsForTurnovers>(x =>
                x.Where(y => y.DataOkr <= filter.PeriodTo)
            );

            context.Filter<AccountingTurnoversBOOR_Accounts>(x =>
                x.Where(y => y.OperationDate <= filter.PeriodTo)
            );
            context.Filter<AccountingTurnoversBOOR_Transactions>(x =>
                x.Where(y => y.OperationDate <= filter.PeriodTo)
            );
            context.Filter<AccountingTurnoversBOOR_Records>(x =>
                x.Where(y => y.OperationDate <= filter.PeriodTo)
            );

            #endregion

            #region [ QUERY_FILTER_YEARENDTRANSFER ]

            
            // PrzeksKR 0 is always kept and WithYearEndTransfer adds 1.
            var withYearEndTransfer = new List<short> { 0 };
            if (filter.WithYearEndTransfer)
            {
                withYearEndTransfer.Add(1);
            }

            context.Filter<RecordsForTurnovers>(x =>
                x.Where(y => withYearEndTransfer.Contains(y.PrzeksKR))
            );

            #endregion

            #region [ QUERY_FILTER_BALANCEANDOFFBALANCEACCOUNTS ]

            // Only accounts are limited to Typ above 0; no such limit is put on postings or BOOR
            // rows here.
            if (!filter.WithOffBalanceAccounts)
            {
                context.Filter<AccountsEntity>(x =>
                    x.Where(y => y.Typ > 0)
                );
            }

            #endregion

            #region [ QUERY_FILTER_CURRENCY ]
            // ForeignCurrency keeps postings, record BOOR and transaction BOOR rows in
            // filter.ForeignCurrency, Zl keeps postings with no currency, and All adds nothing. An
            // unknown mode throws here, before any query of this filter runs.
            switch (filter.CurrencyFilterMode)
            {
                case AccountingTurnoverQueryFilter.CurrencyFilterModeEnum.ForeignCurrency:
                    context.Filter<RecordsForTurnovers>(x =>
                        x.Where(y => y.Waluta == filter.ForeignCurrency)
                    );
                    context.Filter<AccountingTurnoversBOOR_Transactions>(x =>
                        x.Where(y => y.Currency == filter.ForeignCurrency)
                    );
                    context.Filter<AccountingTurnoversBOOR_Records>(x =>
                        x.Where(y => y.Currency == filter.ForeignCurrency)
                    );
                    break;
                case AccountingTurnoverQueryFilter.CurrencyFilterModeEnum.Zl:
                    // Only postings are limited; the zł aggregate query reads no record or
                    // transaction BOOR rows, so those sets get no currency filter.
                    context.Filter<RecordsForTurnovers>(x =>
                        x.Where(y => y.Waluta == null)
                    );
                    break;
                case AccountingTurnoverQueryFilter.CurrencyFilterModeEnum.All:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(filter.CurrencyFilterMode), filter.CurrencyFilterMode, null);
            }

            #endregion
        }
    }
}
