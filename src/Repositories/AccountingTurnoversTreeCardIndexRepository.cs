using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.DAL.Helpers;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.CardIndex;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public partial class AccountingTurnoversTreeCardIndexRepository
        : IAccountingTurnoversTreeCardIndexRepository
    {
        private readonly IDateProvider _dateProvider;
        private readonly IAccountingTurnoversCardIndexFilterManager _filterManager;
        private readonly Func<FkApiDbContext> _contextFactory;
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IQueryTimeoutTarget _timeoutTarget;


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

        public async Task<IEnumerable<AccountingTurnoversCardIndexDTO>> ReadPositions(
            IUniqueElement uniqueElement, CancellationToken cancellationToken)
        {
            // Both reads work on the current fiscal year and the filter parameters of the window
            // identified by uniqueElement.
            short rokId = _dateProvider.GetCurrentYearId();
            AccountingTurnoverParameters parameters = GetCurrentWindowParams(uniqueElement);
            return await ExecuteDatabaseQuery(rokId, parameters, null, cancellationToken).ConfigureAwait(false);
        }

        public async Task<IEnumerable<AccountingTurnoversCardIndexDTO>> ReadChildrenPositions(
            AccountingTurnoversCardIndexDTO accountingTurnoversCardIndexDTO,
            IUniqueElement uniqueElement, CancellationToken cancellationToken)
        {
            short rokId = _dateProvider.GetCurrentYearId();
            AccountingTurnoverParameters parameters = GetCurrentWindowParams(uniqueElement);
            // A non-null parent narrows the query to that account's children and also becomes the
            // name prefix for each child row.
            return await ExecuteDatabaseQuery(rokId, parameters, accountingTurnoversCardIndexDTO, cancellationToken)
                .ConfigureAwait(false);
        }

        public AccountingTurnoverParameters GetCurrentWindowParams(IUniqueElement uniqueElement)
        {
            return _metadataDTOFactory.CreateFromData<AccountingTurnoverParameters>(
                _filterManager.GetParametersFor(uniqueElement));
        }

        private async Task<List<AccountingTurnoversCardIndexDTO>> ExecuteDatabaseQuery(
            short rokId,
            AccountingTurnoverParameters accountingTurnoverParameters,
            AccountingTurnoversCardIndexDTO parentDto, CancellationToken cancellationToken)
        {
            IEnumerable<AccountingTurnoverQueryFilter> accountingTurnoverQueryFilters =
                AccountingTurnoverQueryFilter.CreateAccountingTurnoverQueryFilters(
                    rokId, accountingTurnoverParameters, parentDto);

            List<AccountingTurnoversCardIndexDTO> finalResults = new List<AccountingTurnoversCardIndexDTO>();
            try
            {
                // A filter whose LevelToSearch is -1 is skipped entirely, so it adds no rows and
                // opens no context. Each remaining filter gets its own short-lived context,
                // disposed before the next one starts.
                foreach (AccountingTurnoverQueryFilter filter in accountingTurnoverQueryFilters.Where(f => f.LevelToSearch != -1))
                {
                    using (FkApiDbContext context = _contextFactory.Invoke())
                    {
                        int kontrahentKindId = await GetKontrahentKindId(context, cancellationToken);
                        AttachFilters(context, filter);
                        List<ExtendedAccountInfo> accounts = await GetAccounts(context, filter, cancellationToken);
                            
                        List<AccountCalculations> aggregates = null;
                        // Aggregates are not queried for the Inactive kind, so JoinResultsByKind
                        // receives null for them and must build rows from the accounts alone.
                        if (filter.Kind.GetValueOrDefault() != AccountingTurnoverQueryFilter.AccountKindEnum.Inactive)
                        {
                            aggregates = await ExecuteAggregates(context, filter, cancellationToken);
                        }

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
                // SQL Server reports a command timeout as error number -2, and Entity Framework
                // wraps it as the inner exception. Only that case is caught. Rows already added by
                // earlier filters are still returned, so the result can be partial after a
                // timeout.
                _timeoutTarget.ReportTimeout("Należy ograniczyć zakres wyszukiwanych danych dla parametru 'Konto' lub 'Okres'.");
            }

            return finalResults;
        }

        private static Task<List<AccountCalculations>> ExecuteAggregates(
            FkApiDbContext context, AccountingTurnoverQueryFilter queryFilter, CancellationToken cancellationToken)
        {
            // The currency mode selects which aggregate query runs. An unknown mode throws instead
            // of returning no rows.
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
        
        private static Task<int> GetKontrahentKindId(FkApiDbContext context, CancellationToken cancellationToken)
        {
            const string KontrahentGuidValue = "BC090993-0768-4487-BE6F-E44E9501734C";
            Guid kontrahentGuid = Guid.Parse(KontrahentGuidValue);
            // FirstAsync throws if no element kind has this Guid, which ends the whole read before
            // any filter produces rows.
            return context.Database.SqlQuery<int>(
                "SELECT c.ElementKindId FROM SSCommon.STElementKinds AS c WHERE c.Guid = @p0", kontrahentGuid)
                .FirstAsync(cancellationToken);
        }

        private static IEnumerable<AccountingTurnoversCardIndexDTO> JoinAccountsWithCalculations(
            List<AccountCalculations> aggregates, List<ExtendedAccountInfo> accounts,
            AccountingTurnoverQueryFilter queryFilter, string parentAccountName, int kontrahentKindId)
        {
            // Rows are built for each pairing returned by JoinResultsByKind. The kind decides how
            // accounts and aggregates are matched.
            return FilterExpressionHelper.JoinResultsByKind(
                accounts, queryFilter.Kind, aggregates,
                (acc, agg) => { return FormatResults(acc, agg, parentAccountName, kontrahentKindId, queryFilter.IncludeBO); })
                .ToList();
        }

        [SuppressMessage("ReSharper", "MemberCanBeMadeStatic.Local")]
        private static AccountingTurnoversCardIndexDTO FormatResults(ExtendedAccountInfo acc, AccountCalculations agg,
            string parentAccountName, int kontrahentKindId, bool includeBO)
        {
            // obrót BO (zapasowy dla konta jednostronnego)
            decimal debitOpeningBalance = Math.Max(agg.DebitOpeningBalance - agg.CreditOpeningBalance, 0);
            // One-sided opening balance nets debit against credit and keeps only the positive
            // side. For example, debit 100 and credit 30 give debit 70 and credit 0, so at most
            // one of the pair is ever non-zero.
            decimal creditOpeningBalance = Math.Max(agg.CreditOpeningBalance - agg.DebitOpeningBalance, 0);

            // obroty roku z BO (zapasowym dla konta jednostronnego)
            decimal debitAmountYTD = agg.DebitAmountYTD + (includeBO ? debitOpeningBalance : 0);
            // The netted opening balance is added to the year-to-date turnover only when includeBO
            // is set. With YTD debit 500 and a netted opening debit of 70, the result is 570.
            decimal creditAmountYTD = agg.CreditAmountYTD + (includeBO ? creditOpeningBalance : 0);

            // saldo na dzień (zapasowe dla konta jednostronnego)
            decimal debitBalance = Math.Max(agg.DebitBalance - agg.CreditBalance, 0);
            // The closing balance is netted the same way: debit 40 and credit 90 give debit 0 and
            // credit 50.
            decimal creditBalance = Math.Max(agg.CreditBalance - agg.DebitBalance, 0);

            // wartości zapasowe zastępowane w przypadku konta dwustronnego (BO, YTD, Balance)
            decimal debitOpeningBalance_TwoSided, creditOpeningBalance_TwoSided;
            decimal debitAmountYTD_TwoSidedBO, creditAmountYTD_TwoSidedBO;
            decimal debitBalance_TwoSided, creditBalance_TwoSided;

            // konto dwustronne
            if (acc.TypKonta == 1 && acc.PodtypKonta == 1)
            {
                // For a two-sided account (type 1, subtype 1), the gross debit and credit opening
                // balances are kept side by side without netting.
                debitOpeningBalance_TwoSided = agg.DebitOpeningBalance;
                creditOpeningBalance_TwoSided = agg.CreditOpeningBalance;

                // obroty roku z BO dwustronnych
                
                debitAmountYTD_TwoSidedBO = agg.DebitAmountYTD + (includeBO ? agg.DebitOpeningBalance : 0);
                // Two-sided YTD adds the gross opening balance rather than the netted one. For
                // example, YTD debit 500 with gross opening debit 100 gives 600 when includeBO is
                // set.
                creditAmountYTD_TwoSidedBO = agg.CreditAmountYTD + (includeBO ? agg.CreditOpeningBalance : 0);

                debitBalance_TwoSided = agg.DebitBalance;
                creditBalance_TwoSided = agg.CreditBalance;
            }
            // konto jednostronne
            else
            {
                // For every other account, the two-sided fields repeat the one-sided values, so
                // both column sets are always filled.
                debitOpeningBalance_TwoSided = debitOpeningBalance;
                creditOpeningBalance_TwoSided = creditOpeningBalance;

                // obroty roku z BO
                debitAmountYTD_TwoSidedBO = debitAmountYTD;
                creditAmountYTD_TwoSidedBO = creditAmountYTD;

                debitBalance_TwoSided = debitBalance;
                creditBalance_TwoSided = creditBalance;
            }

            // A fresh Guid is issued on every read, so Id is not stable across calls for the same
            // account.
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
    }
}
