using System;
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.DAL.Repositories;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Accounts
{
    public class AccountsPlanTests
    {
        public AccountsPlanTests()
        {
            TestSupport.UseOfflineSqlServer();
        }

        private static AccountsPlanDTO Account(short year, int synt, int wart1 = 0, int typ1 = 0)
        {
            return new AccountsPlanDTO { rokId = year, syntet = synt, wart1 = wart1, typ1 = typ1 };
        }

        [Fact]
        public void MaskExpression_SelectsTheAccountsOfTheYearThatTheMaskCovers_AndTranslatesToSql()
        {
            var filter = new AccountsExistanceFilter();
            // The filter first loads the element kinds of the plan from the database; with no
            // server here that load fails and leaves the filter with no element kinds.
            Assert.ThrowsAny<EntityException>(() => filter.CreateExpressionOnMask(5, "201"));

            Func<string, AccountsPlanDTO, bool> covers = (mask, a) => filter.CreateExpressionOnMask(5, mask).Compile()(a);

            // A number pins the level; an analytic level counts only when its type is below 1.
            Assert.True(covers("201-1", Account(5, 201, 1, -1)));
            Assert.True(covers("201-1", Account(5, 201, 1, 0)));
            Assert.False(covers("201-1", Account(5, 201, 1, 3)));
            Assert.False(covers("201-1", Account(5, 201, 2, -1)));
            Assert.False(covers("201-1", Account(4, 201, 1, -1)));
            // Leading zeros of the synthetic go; '*' or an empty segment leaves a level free.
            Assert.True(covers("0201-*", Account(5, 201, 7, 3)));
            Assert.True(covers("201--", Account(5, 201, 7, 3)));
            // '?' keeps the digit count and the leading digit; a last or middle digit is pinned.
            Assert.True(covers("20?", Account(5, 205)));
            Assert.False(covers("20?", Account(5, 215)));
            Assert.False(covers("20?", Account(5, 2050)));
            Assert.True(covers("201-1?5", Account(5, 201, 135, -1)));
            Assert.False(covers("201-1?5", Account(5, 201, 136, -1)));
            Assert.True(covers("201-15?", Account(5, 201, 157, -1)));
            Assert.False(covers("201-15?", Account(5, 201, 167, -1)));

            using (var context = new FkApiDbContext())
            {
                var sql = context.AccountsPlan.Where(filter.CreateExpressionOnMask(5, "201-1?5")).ToString();
                Assert.Contains("[FK].[plankont]", sql);
                Assert.Contains("[rokId]", sql);
                Assert.Contains("[wart1]", sql);
            }
        }

        [Fact]
        public void FindAccountsOverDeclaredLevel_KeepsAccountsWithMorePartsThanTheLevel()
        {
            var accounts = new List<string> { "100", "100-1", "100-1-2", "", null, "201-1-2-3" };

            Assert.Equal(new[] { "100-1-2", "201-1-2-3" }, new AccountsPlanRepository().FindAccountsOverDeclaredLevel(accounts, 2));
        }

        [Fact]
        public void AccountLookups_RejectASegmentOverSixCharacters_WithoutQuerying()
        {
            var repository = new AccountsPlanRepository();

            Assert.Null(repository.GetByYearAndAccountString(5, "201-1234567"));
            Assert.False(repository.CheckIfAccountExistInSpecificYear(5, "1234567-1"));
        }
    }
}
