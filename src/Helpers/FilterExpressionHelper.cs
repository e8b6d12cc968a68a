/*
 * Builds LINQ expression trees that Entity Framework can translate to SQL, for filtering, grouping
 * and joining accounting accounts. An account is identified by a year id (RokId), a synthetic
 * number (Syntetyka) and up to five nested levels Poziom1..Poziom5, where 0 marks an unused level.
 * Predicates are composed with LinqKit's PredicateBuilder and ExpressionStarter, so callers
 * receive expressions rather than compiled delegates. Level arguments are checked against the 0..5
 * range before level-based expressions are built. BuildKey maps properties by name through
 * reflection to form AccountInfo join keys, and JoinResultsByKind matches in-memory results to
 * calculation rows on the same seven-part key.
 */
using LinqKit;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Interfaces;
using PrilaDex.FK.Api.DAL.Entities;

namespace PrilaDex.FK.Api.DAL.Helpers
{
    /// <summary>
    ///     Ekspresje wyszukiwania po stronie bazy danych (Entity Framework)
    /// </summary>
    public static class FilterExpressionHelper
    {
        /// <summary>
        /// Valid range for a search level, enforced by CheckLevelToSearch. Level 0 corresponds to
        /// the synthetic part alone, and levels 1..5 add Poziom1..Poziom5.
        /// </summary>
        internal const int LevelToSearchMinLevel = 0;
        internal const int LevelToSearchMaxLevel = 5;

        /// <summary>
        /// Returns a selector that yields constant 0 when levelToSearch is below levelThreshold,
        /// otherwise the given property selector. For example, with levelToSearch 2 and threshold 3
        /// the level is projected as 0 for every row.
        /// </summary>
        public static Expression<Func<T, int>> GetAccountLevel<T>(int levelToSearch, int levelThreshold,
            Expression<Func<T, int>> levelProperty) where T : IAccountSort
        {
            if (levelToSearch < levelThreshold)
            {
                return x => 0;
            }

            return levelProperty;
        }

        /// <summary>
        /// Wyszukuje tylko jeżeli warunek jest spełniony.
        /// </summary>
        public static IQueryable<TSource> WhereIf<TSource>(this IQueryable<TSource> source, bool condition, Expression<Func<TSource, bool>> predicate)
        {
            // When condition is false the query is returned untouched and the predicate is not
            // applied.
            if (!condition)
                return source;

            return source.Where(predicate);
        }

        /// <summary>
        /// Pozwala przefiltrować obiekty poprzez przekazanie delegata <paramref name="filter"/> jeżeli <paramref name="condition"/> jest spełniony.
        /// </summary>
        public static IQueryable<TSource> Filter<TSource>(this IQueryable<TSource> source, bool condition, Func<IQueryable<TSource>, IQueryable<TSource>> filter)
        {
            // The filter delegate is invoked only when condition is true, so it may build any
            // query shape, including further joins.
            if (!condition)
                return source;

            return filter(source);
        }

        /// <summary>
        /// Groups inner accounts under each outer row whose RokId, Syntetyka and first
        /// levelToSearch levels are equal. For example, with level 2 the key is {RokId, Syntetyka,
        /// Poziom1, Poziom2}, so every inner account under a given level-2 account falls into its
        /// group whatever its deeper levels are.
        /// </summary>
        public static IQueryable<TResult> GroupJoinByLevel<TOuter, TInner, TResult>(this IQueryable<TOuter> outer,
            int levelToSearch, IEnumerable<TInner> inner,
            Expression<Func<TOuter, IEnumerable<TInner>, TResult>> resultSelector)
            where TInner : DbAccount
        {
            CheckLevelToSearch(levelToSearch);
            // Both keys are built with the same level, so they bind the same members and have the
            // same shape. Both TOuter and TInner must expose these properties with types equal to
            // AccountInfo's.
            return outer.GroupJoin(inner, BuildKey<TOuter, AccountInfo>(levelToSearch),
                BuildKey<TInner, AccountInfo>(levelToSearch), resultSelector);
        }

        /// <summary>
        /// Builds x =&gt; new TAccountInfo { RokId = x.RokId, Syntetyka = x.Syntetyka, Poziom1 =
        /// x.Poziom1, ... } up to PoziomN, where N is levelToSearch. With exactLevel, the remaining
        /// levels are bound to constant 0. For example, level 2 with exactLevel takes Poziom1 and
        /// Poziom2 from x and sets Poziom3..5 to 0. Bindings target AccountInfo's setters, and the
        /// source properties come from GetMatchingProperty.
        /// </summary>
        private static Expression<Func<T, TAccountInfo>> BuildKey<T, TAccountInfo>(int levelToSearch, bool exactLevel = false)
            where TAccountInfo : AccountInfo
        {
            CheckLevelToSearch(levelToSearch);
            var itemCreator = Expression.New(typeof(TAccountInfo));
            var p = Expression.Parameter(typeof(T), "x");
            var bindings = new List<MemberBinding>();
            bindings.Add(Expression.Bind(typeof(AccountInfo).GetProperty(nameof(AccountInfo.RokId)).SetMethod,
                Expression.Property(p, GetMatchingProperty<T, TAccountInfo>(nameof(AccountInfo.RokId)))));
            bindings.Add(Expression.Bind(typeof(AccountInfo).GetProperty(nameof(AccountInfo.Syntetyka)).SetMethod,
                Expression.Property(p, GetMatchingProperty<T, TAccountInfo>(nameof(AccountInfo.Syntetyka)))));
            // For level 0 this loop does not run, and the key holds only RokId and Syntetyka.
            for (var i = 1; i <= levelToSearch && i <= LevelToSearchMaxLevel; i++)
            {
                bindings.Add(Expression.Bind(typeof(AccountInfo).GetProperty("Poziom" + i).SetMethod,
                    Expression.Property(p, GetMatchingProperty<T, TAccountInfo>("Poziom" + i))));
            }

            if (exactLevel)
            {
                // Fills the levels above levelToSearch with 0, so the key describes exactly that
                // account rather than a prefix.
                for (var i = levelToSearch + 1; i <= LevelToSearchMaxLevel; i++)
                {
                    bindings.Add(Expression.Bind(typeof(AccountInfo).GetProperty("Poziom" + i).SetMethod,
                        Expression.Constant(0)));
                }
            }

            return Expression.Lambda<Func<T, TAccountInfo>>(Expression.MemberInit(itemCreator, bindings), p);
        }

        /// <summary>
        /// Pobiera tylko konta o jeden poziom niżej niż <paramref name="parentAccountSort"/>.
        /// </summary>
        public static IQueryable<T> FilterNextLevelChildAccounts<T>(this IQueryable<T> queryable, IAccountSort parentAccountSort)
            where T : DbAccount
        {
            // Exactly one of parent and level may carry a value. A parent with a value passes a
            // null level; otherwise level 0 is passed, which selects synthetic accounts with no
            // levels filled.
            return queryable.Where(GetNextLevelChildAccountsExpression<T>(parentAccountSort, parentAccountSort.HasValue() ? default(int?) : 0));
        }

        /// <summary>
        /// Pobiera tylko konta o jeden poziom niżej niż poziom <paramref name="levelToSearch"/>.
        /// </summary>
        public static IQueryable<T> FilterNextLevelChildAccounts<T>(this IQueryable<T> queryable, int levelToSearch)
            where T : DbAccount
        {
            // Selects accounts whose deepest filled level is levelToSearch, across all synthetics.
            // For example, 2 keeps rows with Poziom2 > 0 and Poziom3..5 equal to 0. A level
            // outside 0..5 falls through to the false predicate and matches nothing.
            return queryable.Where(GetNextLevelChildAccountsExpression<T>(null, levelToSearch));
        }

        /// <summary>
        /// Selects every descendant of the parent at any depth. A null parent or a Sort0 of 0
        /// selects every account with Syntetyka &gt; 0.
        /// </summary>
        public static IQueryable<T> FilterAllChildAccounts<T>(this IQueryable<T> queryable, IAccountSort parentAccountSort) 
            where T : DbAccount
        {
            return queryable.Where(GetAllChildAccountsExpression<T>(parentAccountSort));
        }

        /// <summary>
        /// Keeps accounts matching at least one of the given symbol patterns; see
        /// GetAccountsToSearchExpression.
        /// </summary>
        public static IQueryable<T> FilterAccountsToSearch<T>(this IQueryable<T> queryable, AccountingTurnoverQueryFilter.AccountFilterExpression[] accountFilterExpressions) where T: DbAccount
        {
            return queryable.Where(GetAccountsToSearchExpression<T>(accountFilterExpressions));
        }

        /// <summary>
        /// Pozwala pobrać podwyrażenie zapytania SQL pobierającego dzieci konta nadrzędnego
        /// dla konta w poziomie <paramref name="currentLevel"/>.
        /// </summary>
        public static Expression<Func<T, AccountsEntity, bool>> GetNextLevelChildAccountsSubExpression<T>(int currentLevel)
            where T : DbAccount
        {
            // Two-parameter predicate for correlating a row src with an AccountsEntity acc at
            // currentLevel. src must share acc's Syntetyka and levels 1..currentLevel, and must
            // have exactly the next level filled with everything deeper at 0.
            CheckLevelToSearch(currentLevel);

            if (currentLevel == LevelToSearchMinLevel)
            {
                return (src, acc) =>
                    src.Syntetyka == acc.Syntetyka &&
                    src.Poziom1 > 0 && src.Poziom2 == 0 && src.Poziom3 == 0 && src.Poziom4 == 0 && src.Poziom5 == 0;
            }

            if (currentLevel == 1)
            {
                return (src, acc) =>
                    src.Syntetyka == acc.Syntetyka && src.Poziom1 == acc.Poziom1 &&
                    src.Poziom2 > 0 && src.Poziom3 == 0 && src.Poziom4 == 0 && src.Poziom5 == 0;
            }

            if (currentLevel == 2)
            {
                return (src, acc) =>
                    src.Syntetyka == acc.Syntetyka && src.Poziom1 == acc.Poziom1 && src.Poziom2 == acc.Poziom2 &&
                    src.Poziom3 > 0 && src.Poziom4 == 0 && src.Poziom5 == 0;
            }

            if (currentLevel == 3)
            {
                return (src, acc) =>
                    src.Syntetyka == acc.Syntetyka && src.Poziom1 == acc.Poziom1 && src.Poziom2 == acc.Poziom2 &&
                    src.Poziom3 == acc.Poziom3 && src.Poziom4 > 0 && src.Poziom5 == 0;
            }

            if (currentLevel == 4)
            {
                return (src, acc) =>
                    src.Syntetyka == acc.Syntetyka && src.Poziom1 == acc.Poziom1 && src.Poziom2 == acc.Poziom2 &&
                    src.Poziom3 == acc.Poziom3 && src.Poziom4 == acc.Poziom4 && src.Poziom5 > 0;
            }

            // Level 5 passes the range check but has no deeper level, so it matches nothing.
            return (account, entity) => false;
        }

        /// <summary>
        /// Throws unless exactly one of parentAccountSort (with a value) and levelToSearch is
        /// supplied.
        /// </summary>
        private static Expression<Func<T, bool>> GetNextLevelChildAccountsExpression<T>(IAccountSort parentAccountSort, int? levelToSearch)
            where T : DbAccount
        {
            if (!parentAccountSort.HasValue() && !levelToSearch.HasValue ||
                parentAccountSort.HasValue() && levelToSearch.HasValue)
            {
                throw new ArgumentException(
                    "Tylko jeden parametr może mieć wartość przy probie pobieraniu następnego poziomu kont");
            }

            // In LinqKit's ExpressionStarter, the first And replaces the false default. The false
            // predicate therefore survives only when no case applies, and then no rows match.
            ExpressionStarter<T> predicate = PredicateBuilder.New<T>(false);

            if (!parentAccountSort.HasValue())
            {
                switch (levelToSearch)
                {
                    case 0:
                        return predicate.And(x =>
                            x.Syntetyka > 0 && x.Poziom1 == 0 && x.Poziom2 == 0 && x.Poziom3 == 0 &&
                            x.Poziom4 == 0 && x.Poziom5 == 0);
                    case 1:
                        return predicate.And(
                            x => x.Poziom1 > 0 && x.Poziom2 == 0 && x.Poziom3 == 0 && x.Poziom4 == 0 && x.Poziom5 == 0);
                    case 2:
                        return predicate.And(x => x.Poziom2 > 0 && x.Poziom3 == 0 && x.Poziom4 == 0 && x.Poziom5 == 0);
                    case 3:
                        return predicate.And(x => x.Poziom3 > 0 && x.Poziom4 == 0 && x.Poziom5 == 0);
                    case 4:
                        return predicate.And(x => x.Poziom4 > 0 && x.Poziom5 == 0);
                    case 5:
                        return predicate.And(x => x.Poziom5 > 0);
                }

                return predicate;
            }

            // The first Sort that is 0 gives the parent's depth, and children must fill exactly
            // the next level. For example, parent 201/3/0 yields Syntetyka 201, Poziom1 3, Poziom2
            // > 0 and Poziom3..5 equal to 0.
            if (parentAccountSort.Sort1 == 0)
            {
                return predicate.And(x =>
                    x.Syntetyka == parentAccountSort.Sort0 && x.Poziom1 > 0 && x.Poziom2 == 0 && x.Poziom3 == 0 &&
                    x.Poziom4 == 0 && x.Poziom5 == 0);
            }

            if (parentAccountSort.Sort2 == 0)
            {
                return predicate.And(x =>
                    x.Syntetyka == parentAccountSort.Sort0 && x.Poziom1 == parentAccountSort.Sort1 && x.Poziom2 > 0 &&
                    x.Poziom3 == 0 && x.Poziom4 == 0 && x.Poziom5 == 0);
            }

            if (parentAccountSort.Sort3 == 0)
            {
                return predicate.And(x =>
                    x.Syntetyka == parentAccountSort.Sort0 && x.Poziom1 == parentAccountSort.Sort1 &&
                    x.Poziom2 == parentAccountSort.Sort2 && x.Poziom3 > 0 && x.Poziom4 == 0 && x.Poziom5 == 0);
            }

            if (parentAccountSort.Sort4 == 0)
            {
                return predicate.And(x =>
                    x.Syntetyka == parentAccountSort.Sort0 && x.Poziom1 == parentAccountSort.Sort1 &&
                    x.Poziom2 == parentAccountSort.Sort2 && x.Poziom3 == parentAccountSort.Sort3 && x.Poziom4 > 0 &&
                    x.Poziom5 == 0);
            }

            if (parentAccountSort.Sort5 == 0)
            {
                return predicate.And(x =>
                    x.Syntetyka == parentAccountSort.Sort0 && x.Poziom1 == parentAccountSort.Sort1 &&
                    x.Poziom2 == parentAccountSort.Sort2 && x.Poziom3 == parentAccountSort.Sort3 &&
                    x.Poziom4 == parentAccountSort.Sort4 && x.Poziom5 > 0);
            }

            // A parent with all five levels filled has no children, so the false default is
            // returned.
            return predicate;
        }

        /// <summary>
        /// Pins every filled level of the parent with equality, then requires the first empty level
        /// to be &gt; 0. Deeper levels are left unconstrained, so descendants at all depths match.
        /// For example, parent 201/3/0 gives Syntetyka 201, Poziom1 3, Poziom2 &gt; 0.
        /// </summary>
        private static Expression<Func<T, bool>> GetAllChildAccountsExpression<T>(IAccountSort parentAccountSort) 
            where T: DbAccount
        {
            // Starts from true, but the first And replaces that default, so the result is just the
            // chained conditions.
            ExpressionStarter<T> predicate = PredicateBuilder.New<T>(true);

            if (parentAccountSort == null || parentAccountSort.Sort0 == 0)
            {
                return predicate.And(x => x.Syntetyka > 0);
            }

            predicate = predicate.And(x => x.Syntetyka == parentAccountSort.Sort0);
            if (parentAccountSort.Sort1 == 0)
            {
                return predicate.And(x => x.Poziom1 > 0);
            }
            
            predicate = predicate.And(x => x.Poziom1 == parentAccountSort.Sort1);
            if (parentAccountSort.Sort2 == 0)
            {
                return predicate.And(x => x.Poziom2 > 0);
            }

            predicate = predicate.And(x => x.Poziom2 == parentAccountSort.Sort2);
            if (parentAccountSort.Sort3 == 0)
            {
                return predicate.And(x => x.Poziom3 > 0);
            }

            predicate = predicate.And(x => x.Poziom3 == parentAccountSort.Sort3);
            if (parentAccountSort.Sort4 == 0)
            {
                return predicate.And(x => x.Poziom4 > 0);
            }

            predicate = predicate.And(x => x.Poziom4 == parentAccountSort.Sort4);
            if (parentAccountSort.Sort5 == 0)
            {
                return predicate.And(x => x.Poziom5 > 0);
            }
            // With all five levels filled there is nothing deeper, so only the parent account
            // itself matches.
            return predicate.And(x => x.Poziom5 == parentAccountSort.Sort5);
        }

        /// <summary>
        /// Pozwala pobrać podwyrażenie zapytania SQL pobierającego wszystkie dzieci konta nadrzędnego dla konta w poziomie <paramref name="currentLevel"/>.
        /// </summary>
        public static Expression<Func<T, AccountsEntity, bool>> GetAllChildAccountsSubExpression<T>(int currentLevel) where T: DbAccount
        {
            // Same prefix matching as GetNextLevelChildAccountsSubExpression, except levels below
            // the next one are not required to be 0. It returns all descendants of acc, not only
            // direct children.
            CheckLevelToSearch(currentLevel);

            if (currentLevel == LevelToSearchMinLevel)
            {
                return (src, acc) =>
                    src.Syntetyka == acc.Syntetyka && src.Poziom1 > 0;
            }

            if (currentLevel == 1)
            {
                return (src, acc) =>
                    src.Syntetyka == acc.Syntetyka &&
                    src.Poziom1 == acc.Poziom1 && src.Poziom2 > 0;
            }

            if (currentLevel == 2)
            {
                return (src, acc) =>
                    src.Syntetyka == acc.Syntetyka && src.Poziom1 == acc.Poziom1 &&
                    src.Poziom2 == acc.Poziom2 && src.Poziom3 > 0;
            }

            if (currentLevel == 3)
            {
                return (src, acc) =>
                    src.Syntetyka == acc.Syntetyka && src.Poziom1 == acc.Poziom1 &&
                    src.Poziom2 == acc.Poziom2 && src.Poziom3 == acc.Poziom3 && src.Poziom4 > 0;
            }

            if (currentLevel == 4)
            {
                return (src, acc) =>
                    src.Syntetyka == acc.Syntetyka && src.Poziom1 == acc.Poziom1 &&
                    src.Poziom2 == acc.Poziom2 && src.Poziom3 == acc.Poziom3 &&
                    src.Poziom4 == acc.Poziom4 && src.Poziom5 > 0;
            }

            // Level 5 has no deeper level to require, so nothing matches.
            return (account, entity) => false;
        }

        /// <summary>
        /// Each filter entry becomes an AND chain over Syntetyka and the levels it specifies, and
        /// the entries are ORed together. An entry stops at the first null ExpressionN, leaving
        /// deeper levels unconstrained.
        /// </summary>
        private static Expression<Func<T, bool>> GetAccountsToSearchExpression<T>(AccountingTurnoverQueryFilter.AccountFilterExpression[] accountFilterExpressions)
            where T: DbAccount
        {
            // The first Or replaces the true default. An empty array, or entries that all lack
            // Expression0, therefore leave the predicate true and match every account.
            var allExpr = PredicateBuilder.New<T>(true);
            foreach (var accountFilter in accountFilterExpressions)
            {
                var expr = PredicateBuilder.New<T>();
                // Entries without Expression0 contribute nothing to the result.
                if (accountFilter.Expression0 != null)
                {
                    // When the pattern starts with a digit, Syntetyka is narrowed to that hundred.
                    // For example, first char '4' gives 400 <= Syntetyka < 500. An empty pattern
                    // yields '\0', which is not a digit, so this step is skipped.
                    var firstChar = accountFilter.Expression0.FirstOrDefault();
                    if (Char.IsDigit(firstChar))
                    {
                        var syntheticsMinValue = Convert.ToInt32(firstChar + "00");
                        expr = expr.And(x => x.Syntetyka >= syntheticsMinValue && x.Syntetyka < syntheticsMinValue + 100);
                    }

                    // An exact Value0 takes precedence. Otherwise the pattern, with leading zeros
                    // stripped ("040" becomes "40"), is matched via SQL LIKE against the number's
                    // text, which carries no leading zeros.
                    if (accountFilter.Value0 != null)
                    {
                        expr = expr.And(x => x.Syntetyka == accountFilter.Value0.Value);
                    }
                    else
                    {
                        var symbol0 = accountFilter.Expression0.TrimStart('0');
                        expr = expr.And(x => DbFunctions.Like(x.Syntetyka.ToString(), symbol0));
                    }

                    // Expression1 null ends this entry at the synthetic level.
                    if (accountFilter.Expression1 == null)
                    {
                        allExpr = allExpr.Or(expr);
                    }
                    else
                    {
                        // At each level, an exact ValueN wins over the pattern. The LIKE branch
                        // also requires the level to be > 0, so accounts without that level are
                        // excluded. These patterns are passed without trimming zeros.
                        expr = accountFilter.Value1 != null
                            ? expr.And(x => x.Poziom1 == accountFilter.Value1.Value)
                            : expr.And(x => x.Poziom1 > 0 && DbFunctions.Like(x.Poziom1.ToString(), accountFilter.Expression1));

                        if (accountFilter.Expression2 == null)
                        {
                            allExpr = allExpr.Or(expr);
                        }
                        else
                        {
                            expr = accountFilter.Value2 != null
                                ? expr.And(x => x.Poziom2 == accountFilter.Value2.Value)
                                : expr.And(x => x.Poziom2 > 0 && DbFunctions.Like(x.Poziom2.ToString(), accountFilter.Expression2));

                            if (accountFilter.Expression3 == null)
                            {
                                allExpr = allExpr.Or(expr);
                            }
                            else
                            {
                                expr = accountFilter.Value3 != null
                                    ? expr.And(x => x.Poziom3 == accountFilter.Value3.Value)
                                    : expr.And(x => x.Poziom3 > 0 && DbFunctions.Like(x.Poziom3.ToString(), accountFilter.Expression3));

                                if (accountFilter.Expression4 == null)
                                {
                                    allExpr = allExpr.Or(expr);
                                }

                                else
                                {
                                    expr = accountFilter.Value4 != null
                                        ? expr.And(x => x.Poziom4 == accountFilter.Value4.Value)
                                        : expr.And(x => x.Poziom4 > 0 && DbFunctions.Like(x.Poziom4.ToString(), accountFilter.Expression4));

                                    if (accountFilter.Expression5 == null)
                                    {
                                        allExpr = allExpr.Or(expr);
                                    }
                                    else
                                    {
                                        expr = accountFilter.Value5 != null
                                            ? expr.And(x => x.Poziom5 == accountFilter.Value5.Value)
                                            : expr.And(x => x.Poziom5 > 0 && DbFunctions.Like(x.Poziom5.ToString(), accountFilter.Expression5));

                                        // All five levels were specified, so the full chain is
                                        // added.
                                        allExpr = allExpr.Or(expr);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return allExpr;
        }

        /// <summary>
        /// Runs in memory on IEnumerable, pairing results with calculation rows on RokId/YearId,
        /// Syntetyka/Sort0 and Poziom1..5/Sort1..5. Null kind keeps every outer row, Active keeps
        /// only rows with calculations, and Inactive pairs every row with an empty TInner without
        /// consulting inner. Any other enum value throws.
        /// </summary>
        internal static IEnumerable<TResult> JoinResultsByKind<TOuter, TInner, TResult>(this IEnumerable<TOuter> outer,
            AccountingTurnoverQueryFilter.AccountKindEnum? kind, IEnumerable<TInner> inner, Func<TOuter, TInner, TResult> resultSelector)
            where TOuter : ExtendedAccountInfo, new()
            where TInner : AccountCalculations, new()
        {
            if (!kind.HasValue)
            {
                // Left outer join: the inner selector renames members so both anonymous key types
                // have identical names and order and therefore compare equal. Rows without a match
                // get new TInner() instead of null.
                return outer.GroupJoin(inner, x => new {x.RokId, x.Syntetyka, x.Poziom1, x.Poziom2, x.Poziom3, x.Poziom4, x.Poziom5},
                        x => new {RokId = x.YearId, Syntetyka = x.Sort0, Poziom1 = x.Sort1, Poziom2 = x.Sort2, Poziom3 = x.Sort3, Poziom4 = x.Sort4, Poziom5 = x.Sort5}, (left, right) => new {left, right})
                    .SelectMany(x => x.right.DefaultIfEmpty(), (prv, right) => resultSelector(prv.left, right ?? new TInner()));
            }

            switch (kind)
            {
                case AccountingTurnoverQueryFilter.AccountKindEnum.Active:
                    // Inner join, so outer rows without a matching calculation are dropped.
                    return outer.Join(inner, x => new {x.RokId, x.Syntetyka, x.Poziom1, x.Poziom2, x.Poziom3, x.Poziom4, x.Poziom5},
                        x => new {RokId = x.YearId, Syntetyka = x.Sort0, Poziom1 = x.Sort1, Poziom2 = x.Sort2, Poziom3 = x.Sort3, Poziom4 = x.Sort4, Poziom5 = x.Sort5}, resultSelector);
                case AccountingTurnoverQueryFilter.AccountKindEnum.Inactive:
                    return outer.Select(i => resultSelector(i, new TInner()));
            }

            throw new ArgumentOutOfRangeException(nameof(kind), kind, null);
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for levels outside
        /// LevelToSearchMinLevel..LevelToSearchMaxLevel (0..5), bounds included.
        /// </summary>
        private static void CheckLevelToSearch(int levelToSearch)
        {
            if(levelToSearch < LevelToSearchMinLevel || levelToSearch > LevelToSearchMaxLevel)
                throw new ArgumentOutOfRangeException(nameof(levelToSearch), levelToSearch, $"Wartość może być z zakresu od {LevelToSearchMinLevel} do {LevelToSearchMaxLevel}.");
        }
        /// <summary>
        /// Returns T's public property of the given name for use in an expression. It requires
        /// TAccountInfo to have a property of the same name and exactly the same type. A missing
        /// property on T throws ArgumentException, a missing property on TAccountInfo throws
        /// InvalidOperationException, and a type mismatch (int versus int?) throws
        /// ArgumentException.
        /// </summary>
        internal static PropertyInfo GetMatchingProperty<T, TAccountInfo>(string name) where TAccountInfo : AccountInfo
        {
            var propT = typeof(T).GetProperty(name);
            if (propT == null)
                throw new ArgumentException($"Typ {typeof(T)} musi zawierać publiczną właściwość {name}");

            var propTAccountInfo = typeof(TAccountInfo).GetProperty(name) ?? throw new InvalidOperationException($"Nie znaleziono właściwości {name} w typie {typeof(TAccountInfo)}");
            if (propTAccountInfo.PropertyType != propT.PropertyType)
                throw new ArgumentException($"Właściwość {name} musi być typu {propTAccountInfo.PropertyType}");

            return propT;
        }
    }
}
