/*
 * Exercises the IQueryable account filters and expression builders over a fixed tree of eight
 * accounts, all in year 7. In-memory LINQ checks which accounts each filter keeps. Where the
 * behaviour only shows up in SQL, the same filters run against FkApiDbContext and the generated
 * SQL text is inspected. Results are turned into dash-joined account numbers so the assertions
 * read as plain account codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.DAL.Helpers;
using Xunit;
using static PrilaDex.FK.Api.DAL.Helpers.AccountingTurnoverQueryFilter;

namespace PrilaDex.FK.Api.DAL.Tests.AccountingRecords
{
    public class FilterExpressionHelperTests
    {
        /// <summary>
        /// Builds an account of type T from its level numbers, with missing levels left at 0. For
        /// example, (201, 3) gives Syntetyka 201, Poziom1 3 and Poziom2 = Poziom3 = 0. At least one
        /// number is needed, since p[0] is read unconditionally.
        /// </summary>
        private static T A<T>(params int[] p) where T : DbAccount, new()
        {
            var a = new T { RokId = 7, Syntetyka = p[0] };
            a.Poziom1 = p.Length > 1 ? p[1] : 0;
            a.Poziom2 = p.Length > 2 ? p[2] : 0;
            a.Poziom3 = p.Length > 3 ? p[3] : 0;
            return a;
        }

        /// <summary>
        /// The tree has two roots: 201, with children 3 and 4, where 201-3 has children 5 and 7 and
        /// 201-3-5 has child 1; and 202, with child 1. The listed order is the order results come
        /// back in.
        /// </summary>
        private static readonly IQueryable<AccountsEntity> Accounts = new[]
        {
            A<AccountsEntity>(201), A<AccountsEntity>(201, 3), A<AccountsEntity>(201, 3, 5), A<AccountsEntity>(201, 3, 7),
            A<AccountsEntity>(201, 3, 5, 1), A<AccountsEntity>(201, 4), A<AccountsEntity>(202), A<AccountsEntity>(202, 1)
        }.AsQueryable();

        private static string[] Names(IEnumerable<DbAccount> accounts)
        {
            // Zero levels are left out of the name, so (201, 3, 0, 0) reads "201-3". This means a
            // real level value of 0 would not show up here.
            return accounts.Select(a => string.Join("-", new[] { a.Syntetyka, a.Poziom1, a.Poziom2, a.Poziom3 }.Where(x => x > 0))).ToArray();
        }

        [Fact]
        public void NextLevelChildren_OfAParent_OrOnALevel()
        {
            // Only the direct children of 201 are kept: 201-3-5 is two levels down and is left
            // out.
            Assert.Equal(new[] { "201-3", "201-4" }, Names(Accounts.FilterNextLevelChildAccounts(new AccountSort(201, 0, 0, 0, 0, 0))));
            Assert.Equal(new[] { "201-3-5", "201-3-7" }, Names(Accounts.FilterNextLevelChildAccounts(new AccountSort(201, 3, 0, 0, 0, 0))));
            // A null parent selects the synthetic accounts with no analytic levels.
            Assert.Equal(new[] { "201", "202" }, Names(Accounts.FilterNextLevelChildAccounts((AccountSort)null)));
            // An integer level selects every account whose last filled level is Poziom2, whatever
            // its parent.
            Assert.Equal(new[] { "201-3-5", "201-3-7" }, Names(Accounts.FilterNextLevelChildAccounts(2)));
        }

        [Fact]
        public void AllChildren_AtAnyDepth_AndEveryAccountWithoutAParent()
        {
            // The parent 201-3 itself is excluded; descendants at every depth come back in source
            // order.
            Assert.Equal(new[] { "201-3-5", "201-3-7", "201-3-5-1" }, Names(Accounts.FilterAllChildAccounts(new AccountSort(201, 3, 0, 0, 0, 0))));
            // A null parent keeps all eight accounts.
            Assert.Equal(8, Accounts.FilterAllChildAccounts(null).Count());
        }

        [Fact]
        public void AccountsToSearch_ExactMasksOrTogetherInMemory_AndNoMaskKeepsAll()
        {
            // Each mask keeps its account and everything beneath it, so 201 and 201-4 drop out
            // while both subtrees stay.
            Assert.Equal(new[] { "201-3", "201-3-5", "201-3-7", "201-3-5-1", "202", "202-1" },
                Names(Accounts.FilterAccountsToSearch(AccountFilterExpression.Parse("201-3;202"))));
            // An empty filter expression adds no condition, so all eight accounts stay.
            Assert.Equal(8, Accounts.FilterAccountsToSearch(AccountFilterExpression.Parse("")).Count());
        }

        [Fact]
        public void AccountsToSearch_WildcardMasks_TranslateToLike()
        {
            // The generated SQL is read through ToString, so the query is translated but never
            // executed.
            TestSupport.UseOfflineSqlServer();
            using (var context = new FkApiDbContext())
            {
                // A mask with * and ? is translated into LIKE comparisons on the account levels
                // cast to nvarchar, alongside a parameterised range comparison on Syntetyka.
                var sql = context.Accounts.FilterAccountsToSearch(AccountFilterExpression.Parse("2*-?")).ToString();

                Assert.Contains("[Syntetyka] >= @p__linq__0", sql);
                Assert.Contains("CAST( [Extent1].[Syntetyka] AS nvarchar(max)) LIKE", sql);
                Assert.Contains("CAST( [Extent1].[Poziom1] AS nvarchar(max)) LIKE", sql);
            }
        }

        [Fact]
        public void SubExpressions_MatchChildrenOfTheAccountOnTheirLevel()
        {
            var next = FilterExpressionHelper.GetNextLevelChildAccountsSubExpression<RecordsForTurnovers>(1).Compile();
            var all = FilterExpressionHelper.GetAllChildAccountsSubExpression<RecordsForTurnovers>(1).Compile();
            // The parent account here is 201-3, which sits on level 1, matching the level passed
            // to both builders.
            var account = A<AccountsEntity>(201, 3);

            Assert.True(next(A<RecordsForTurnovers>(201, 3, 5), account));
            // One level too deep for the next-level expression.
            Assert.False(next(A<RecordsForTurnovers>(201, 3, 5, 1), account));
            Assert.True(all(A<RecordsForTurnovers>(201, 3, 5, 1), account));
            // The all-children expression does not match the account itself.
            Assert.False(all(A<RecordsForTurnovers>(201, 3), account));
            // Level 6 is rejected when the expression is built, before any compile or query.
            Assert.Throws<ArgumentOutOfRangeException>(() => FilterExpressionHelper.GetAllChildAccountsSubExpression<RecordsForTurnovers>(6));
        }

        [Fact]
        public void GroupJoinByLevel_JoinsOnTheYearAndTheLevelsUpToIt()
        {
            TestSupport.UseOfflineSqlServer();
            using (var context = new FkApiDbContext())
            {
                var sql = context.Accounts.GroupJoinByLevel(1, context.RecordsForTurnovers, (acc, recs) => new { acc.Poziom1, Count = recs.Count() }).ToString();

                Assert.Contains("[Extent1].[RokId] = [Extent2].[RokId]", sql);
                Assert.Contains("[Extent1].[Poziom1] = [Extent2].[Poziom1]", sql);
                // With level 1, only the year and the levels up to Poziom1 take part in the join.
                Assert.DoesNotContain("[Poziom2]", sql);
            }
            // The level is checked eagerly, even over an in-memory source with no elements.
            Assert.Throws<ArgumentOutOfRangeException>(() => Accounts.GroupJoinByLevel(6, new RecordsForTurnovers[0], (acc, recs) => acc));
        }

        [Fact]
        public void AccountLevel_BelowTheThreshold_IsZero_AndConditionalFilters()
        {
            var calculations = new AccountSort(201, 3, 0, 0, 0, 0);

            // When the first argument is 0 the expression yields 0; when it is 1 it yields the
            // selected Sort1, which is 3.
            Assert.Equal(0, FilterExpressionHelper.GetAccountLevel<AccountSort>(0, 1, x => x.Sort1).Compile()(calculations));
            Assert.Equal(3, FilterExpressionHelper.GetAccountLevel<AccountSort>(1, 1, x => x.Sort1).Compile()(calculations));
            // Both helpers pass the query through unchanged when their flag is false. With true,
            // the two 202 accounts are narrowed to one by Take(1).
            Assert.Equal(8, Accounts.WhereIf(false, x => x.Syntetyka == 202).Filter(false, q => q.Take(1)).Count());
            Assert.Equal(1, Accounts.WhereIf(true, x => x.Syntetyka == 202).Filter(true, q => q.Take(1)).Count());
        }
    }
}
