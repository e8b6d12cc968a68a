/*
 * Checks how AccountingTurnoverQueryFilter turns one window's turnover parameters, plus an
 * optional parent account, into query filters, and how AccountFilterExpression.Parse reads account
 * masks. The Parameters helper builds the input for the filter cases, and the repository tests
 * reuse it. The cases cover grouping of masks by level, kind and currency mapping, the period end,
 * levels under a parent, mask syntax, and errors that appear only once the filters are enumerated.
 */
using System;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.DAL.Helpers;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;
using Xunit;
using static PrilaDex.FK.Api.DAL.Helpers.AccountingTurnoverQueryFilter;

namespace PrilaDex.FK.Api.DAL.Tests.Turnovers
{
    public class TurnoverQueryFilterTests
    {
        /// <summary>
        /// Fixes the period at 2024-01-01 to 2024-02-10 and turns on the buffer, year-end transfer
        /// and off-balance flags, so only account, kind and currency vary between cases.
        /// </summary>
        internal static AccountingTurnoverParameters Parameters(string account, string kind = "", string currency = "")
        {
            var p = new AccountingTurnoverParameters();
            p.Account.Value = account;
            p.Kind.Value = kind;
            p.EXTCurrency.Value = currency;
            p.PeriodFrom.Value = new DateTime(2024, 1, 1);
            p.PeriodTo.Value = new DateTime(2024, 2, 10);
            p.Buffer.Value = true;
            p.YearEndTransfer.Value = true;
            p.OffBalanceAccounts.Value = true;
            return p;
        }

        [Fact]
        public void Filters_GroupTheMasksByLevel_AndCarryTheWindowsParameters()
        {
            // Masks 201-1-2, 202 and 203-4 have three, one and two positions, so they fall on
            // levels 2, 0 and 1, one filter per level in the order the masks are written; the
            // third filter holds only 203.
            var filters = CreateAccountingTurnoverQueryFilters(7, Parameters("201-1-2;202;203-4", "Aktywne", " eur"), null).ToList();

            Assert.Equal(new[] { 2, 0, 1 }, filters.Select(f => f.LevelToSearch));
            Assert.Equal(new[] { "203" }, filters[2].AccountFilters.Select(f => f.Expression0));
            var filter = filters[0];
            Assert.Equal((short)7, filter.YearId);
            Assert.Equal(AccountKindEnum.Active, filter.Kind);
            // A PeriodTo of 2024-02-10 is carried as the last day of its month, 2024-02-29 in this
            // leap year.
            Assert.Equal(new DateTime(2024, 2, 29), filter.PeriodTo);
            // The leading space of " eur" is dropped and the code upper-cased, which selects the
            // foreign-currency mode.
            Assert.Equal((CurrencyFilterModeEnum.ForeignCurrency, "EUR"), (filter.CurrencyFilterMode, filter.ForeignCurrency));
            Assert.True(filter.WithBuffer && filter.WithYearEndTransfer && filter.WithOffBalanceAccounts && !filter.IncludeBO);
        }

        [Fact]
        public void WithoutMasks_OneFilterOnTheLevelBelowTheParent_CutAtItsFirstZero()
        {
            var parent = new AccountingTurnoversCardIndexDTO { Sort0 = 201, Sort1 = 3, Sort3 = 7 };

            // "*" counts as no mask at all: one level-0 filter with an empty AccountFilters array.
            var top = CreateAccountingTurnoverQueryFilters(7, Parameters("*", "Nieaktywne", "zł"), null).Single();
            var children = CreateAccountingTurnoverQueryFilters(7, Parameters(""), parent).Single();

            Assert.Equal((0, 0, AccountKindEnum.Inactive, CurrencyFilterModeEnum.Zl), (top.LevelToSearch, top.AccountFilters.Length, top.Kind.Value, top.CurrencyFilterMode));
            Assert.Equal(2, children.LevelToSearch);
            // The parent's positions 201, 3, 0, 7 are cut at the first zero, so Sort3's 7 is
            // dropped and the search goes one level below 201-3, to level 2.
            Assert.Equal(new[] { 201, 3, 0, 0, 0, 0 }, new[] { children.ParentAccountSort.Sort0, children.ParentAccountSort.Sort1, children.ParentAccountSort.Sort2,
                children.ParentAccountSort.Sort3, children.ParentAccountSort.Sort4, children.ParentAccountSort.Sort5 });
            // Empty kind and currency give no kind restriction and all currencies.
            Assert.Equal((null, CurrencyFilterModeEnum.All), (children.Kind, children.CurrencyFilterMode));
        }

        [Fact]
        public void UnderAParent_AMasksLevelCountsThePositionsTheParentHas()
        {
            var filter = CreateAccountingTurnoverQueryFilters(7, Parameters("201-3", "Wszystkie", "Wszystkie"), new AccountSort(201, 0, 0, 0, 0, 0)).Single();

            // On its own the two-position mask 201-3 is level 1, like 203-4 above; the parent 201
            // adds its one position, giving 2.
            Assert.Equal(2, filter.LevelToSearch);
        }

        [Fact]
        public void Masks_BecomeLikeExpressionsOrValues_AndABroaderMaskCoversANarrowerOne()
        {
            var wildcard = AccountFilterExpression.Parse("2*-?").Single();
            var zeros = AccountFilterExpression.Parse("0201-007-000").Single();

            Assert.Equal(("2%", null, "_", null), (wildcard.Expression0, wildcard.Value0, wildcard.Expression1, wildcard.Value1));
            // Besides the LIKE wildcards above, numeric segments get a value: 0201 keeps its text
            // but reads as 201, while 007 and 000 become 7 and 0.
            Assert.Equal(("0201", 201, "7", 7, "0"), (zeros.Expression0, zeros.Value0, zeros.Expression1, zeros.Value1, zeros.Expression2));
            // The duplicate 201 and the narrower 201-3, already covered by 201, are dropped,
            // leaving one filter with no second segment.
            Assert.Equal(new[] { "201" }, AccountFilterExpression.Parse("201;201-3;201").Select(f => f.Expression0 + f.Expression1));
            Assert.Throws<FormatException>(() => AccountFilterExpression.Parse("201;20a"));
        }

        [Fact]
        public void WrongParameters_FailWhenTheFiltersAreRead()
        {
            var wrongKind = CreateAccountingTurnoverQueryFilters(7, Parameters("201", "Inne"), null);

            // Creating the filters did not throw; the unknown kind is reported only when ToList
            // enumerates them, as are the four-letter currency and null parameters below.
            Assert.Throws<ArgumentOutOfRangeException>(() => wrongKind.ToList());
            Assert.Throws<ArgumentOutOfRangeException>(() => CreateAccountingTurnoverQueryFilters(7, Parameters("201", "", "EURO"), null).ToList());
            Assert.Throws<ArgumentNullException>(() => CreateAccountingTurnoverQueryFilters(7, null, null).ToList());
        }
    }
}
