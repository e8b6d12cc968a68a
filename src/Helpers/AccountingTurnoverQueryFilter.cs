/*
 * Turns raw turnover-report parameters into one or more immutable query filters, one per account
 * level. CreateAccountingTurnoverQueryFilters parses the kind and currency text and stretches
 * PeriodTo to the end of its month. It also zeroes the parent account sort after its first zero
 * position and parses the ';'-separated account masks through AccountFilterExpression.
 * AccountFilterExpression splits each mask on '-' into up to six SQL LIKE patterns and drops masks
 * that a shorter mask already prefixes. GroupFiltersByLevel then groups the remaining masks by how
 * many positions they fill. Each group becomes its own filter, carrying the shared settings and
 * that group's level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Interfaces;
using PrilaDex.FK.Api.Interfaces.Constants;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;

namespace PrilaDex.FK.Api.DAL.Helpers
{
    public class AccountingTurnoverQueryFilter
    {
        public short YearId { get; }

        /// <summary>
        /// Masks of a single level group only; empty when the request names no masks or any entry
        /// is a lone "*".
        /// </summary>
        public AccountFilterExpression[] AccountFilters { get; }

        /// <summary>
        /// Null when the kind text is empty or "Wszystkie"; otherwise Active or Inactive.
        /// </summary>
        public AccountKindEnum? Kind { get; }

	    public DateTime PeriodFrom { get; }

	    /// <summary>
	    /// Set by the factory to the last day of the requested month at midnight.
	    /// </summary>
	    public DateTime PeriodTo { get; }

	    public bool WithBuffer { get; }

	    public bool IncludeBO { get; }

	    public bool WithOffBalanceAccounts { get; }

	    public bool WithYearEndTransfer { get; }

	    public CurrencyFilterModeEnum CurrencyFilterMode { get; }

	    /// <summary>
	    /// An upper-cased three-character code when CurrencyFilterMode is ForeignCurrency, null in
	    /// the other two modes.
	    /// </summary>
	    public string ForeignCurrency { get; }

	    /// <summary>
	    /// The sort after AdjustAccountSort, which never returns null, so instances built by the
	    /// factory always have one.
	    /// </summary>
	    public IAccountSort ParentAccountSort { get; }

	    /// <summary>
	    /// Between 0 and 5, or -1 for any level the constructor received outside that range.
	    /// </summary>
	    public int LevelToSearch { get; }

		/// <summary>
		/// Private, so every instance comes from CreateAccountingTurnoverQueryFilters; values are
		/// stored as given except the level.
		/// </summary>
		private AccountingTurnoverQueryFilter(
            short yearId, 
            AccountKindEnum? kind, 
            DateTime periodFrom, 
            DateTime periodTo, 
            bool withBuffer, 
            bool includeBO, 
            bool withOffBalanceAccounts, 
            bool withYearEndTransfer, 
            CurrencyFilterModeEnum currencyFilterMode, 
            string foreignCurrency, 
            AccountFilterExpression[] accountFilters,
            IAccountSort parentAccountSort,
            int levelToSearch
            )
        {
            YearId = yearId;
            Kind = kind;
            PeriodFrom = periodFrom;
            PeriodTo = periodTo;
            WithBuffer = withBuffer;
            IncludeBO = includeBO;
            WithOffBalanceAccounts = withOffBalanceAccounts;
            WithYearEndTransfer = withYearEndTransfer;
            CurrencyFilterMode = currencyFilterMode;
            ForeignCurrency = foreignCurrency;
            AccountFilters = accountFilters;
            ParentAccountSort = parentAccountSort;
            // 3 stays 3, while 6 (which GroupFiltersByLevel can produce when a parent sort is set)
            // or -2 becomes -1.
            LevelToSearch = (levelToSearch > 5 || levelToSearch < 0) ? -1 : levelToSearch;
        }
        
        /// <summary>
        /// This is an iterator method, so nothing runs until the caller starts enumerating, not
        /// even the null check or the parsing, and each new enumeration repeats all of it.
        /// ArgumentOutOfRangeException from kind or currency and FormatException from a mask
        /// therefore surface at the first MoveNext, not at the call.
        /// </summary>
        public static IEnumerable<AccountingTurnoverQueryFilter> CreateAccountingTurnoverQueryFilters(
	        short yearId,
	        AccountingTurnoverParameters parameters, 
	        IAccountSort parentAccountSort)
        {
	        if (parameters == null)
	        {
		        throw new ArgumentNullException(nameof(parameters));
	        }

	        var kind = ParseAccountKind(parameters.Kind.Value);
	        var periodFrom = parameters.PeriodFrom.Value;
	        var periodToValue = parameters.PeriodTo.Value;
	        // Rebuilds PeriodTo as the last day of its month with no time part: 2024-02-10 15:30
	        // gives 2024-02-29 00:00. PeriodFrom is used exactly as given.
	        var periodTo = new DateTime(periodToValue.Year, periodToValue.Month, DateTime.DaysInMonth(periodToValue.Year, periodToValue.Month));
	        var withBuffer = parameters.Buffer.Value;
	        var includeBo = parameters.IncludeBO.Value;
	        var withOffBalanceAccounts = parameters.OffBalanceAccounts.Value;
	        var withYearEndTransfer = parameters.YearEndTransfer.Value;
	        var (currencyFilterMode, foreignCurrency) = ParseCurrency(parameters.EXTCurrency.Value);
	        // The adjusted sort feeds both the level arithmetic below and every filter, so no
	        // position after its first zero takes part.
	        parentAccountSort = AdjustAccountSort(parentAccountSort);
	        var filterExpressions = AccountFilterExpression.Parse(parameters.Account.Value);

	        // Na ten moment rozwiązanie jest takie, że jeżeli brak filtrów, to tworzony jest jeden filtr oraz jest uzupełniany poziom dla procedury
	        if (filterExpressions.Length == 0)
	        {
		        // The level is the parent's GetLevel() plus one, still subject to the
		        // constructor's change to -1 outside 0..5.
		        yield return new AccountingTurnoverQueryFilter(
			        yearId,
			        kind,
			        periodFrom,
			        periodTo,
			        withBuffer,
			        includeBo,
			        withOffBalanceAccounts,
			        withYearEndTransfer,
			        currencyFilterMode,
			        foreignCurrency,
			        filterExpressions,
			        parentAccountSort,
			        parentAccountSort.GetLevel() + 1);
				yield break;
	        }

	        // Each key is a level and its value the masks of that level, so a request mixing
	        // levels yields one filter per distinct level.
	        var groupedFilters = AccountFilterExpression.GroupFiltersByLevel(filterExpressions, parentAccountSort);
	        foreach (var filter in groupedFilters)
	        {
		        yield return new AccountingTurnoverQueryFilter(
			        yearId,
			        kind,
			        periodFrom,
			        periodTo,
			        withBuffer,
			        includeBo,
			        withOffBalanceAccounts,
			        withYearEndTransfer,
			        currencyFilterMode,
			        foreignCurrency,
			        filter.Value,
			        parentAccountSort,
			        filter.Key);
	        }
		}

        /// <summary>
        /// Maps currency text to a mode. "zł" in any case gives Zl, and null, empty or "Wszystkie"
        /// gives All. Anything else must be exactly three characters after trimming: " eur " gives
        /// (ForeignCurrency, "EUR"), and "EURO" throws ArgumentOutOfRangeException. Only the length
        /// is checked, not which characters are used.
        /// </summary>
        private static (CurrencyFilterModeEnum, string) ParseCurrency(string extCurrency)
        {
            extCurrency = extCurrency?.Trim();
            if (string.Equals("zł", extCurrency, StringComparison.InvariantCultureIgnoreCase))
            {
                return (CurrencyFilterModeEnum.Zl, null);
            }
	        if (string.IsNullOrEmpty(extCurrency) || string.Equals("Wszystkie", extCurrency, StringComparison.InvariantCultureIgnoreCase))
	        {
                return (CurrencyFilterModeEnum.All, null);
	        }
            if (extCurrency.Length != 3)
            {
                throw new ArgumentOutOfRangeException(nameof(extCurrency), extCurrency, "Oczekiwano 3 znakowego kodu waluty, np. EUR, USD, JPY, itp.");
            }

            return (CurrencyFilterModeEnum.ForeignCurrency, extCurrency.ToUpper());
        }

        /// <summary>
        /// Trims the text and compares it case-insensitively. Null, empty or "Wszystkie" gives
        /// null, "Aktywne" gives Active and "Nieaktywne" gives Inactive; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static AccountKindEnum? ParseAccountKind(string kind)
        {
            kind = kind?.Trim();
            if (string.IsNullOrEmpty(kind) || string.Equals(kind, "Wszystkie", StringComparison.InvariantCultureIgnoreCase))
            {
                return null;
            }

            if (string.Equals(kind, "Aktywne", StringComparison.InvariantCultureIgnoreCase))
            {
                return AccountKindEnum.Active;
            }

            if (string.Equals(kind, "Nieaktywne", StringComparison.InvariantCultureIgnoreCase))
            {
                return AccountKindEnum.Inactive;
            }
            
	        throw new ArgumentOutOfRangeException(nameof(kind), kind, null);
        }

        /// <summary>
        /// Returns a new sort in which every position after the first zero is zeroed, so (4, 2, 0,
        /// 7, 0, 1) becomes (4, 2, 0, 0, 0, 0), and a zero in Sort0 zeroes all six. A null source
        /// gives a default AccountSort, and a source with no zero is copied unchanged.
        /// </summary>
        private static IAccountSort AdjustAccountSort(IAccountSort sourceAccountSort)
        {
	        if (sourceAccountSort is null)
	        {
		        return new AccountSort();
	        }

	        var sortArray = new int[6]
	        {
		        sourceAccountSort.Sort0,
		        sourceAccountSort.Sort1,
		        sourceAccountSort.Sort2,
		        sourceAccountSort.Sort3,
		        sourceAccountSort.Sort4,
		        sourceAccountSort.Sort5
	        };

	        var index = Array.FindIndex(sortArray, x => x == 0);
	        if (index == -1)
	        {
				return new AccountSort(sourceAccountSort);
	        }

	        for (int i = index + 1; i < sortArray.Length; i++)
	        {
		        sortArray[i] = 0;
	        }

	        return new AccountSort(sortArray[0], sortArray[1], sortArray[2], sortArray[3], sortArray[4], sortArray[5]);
        }

        /// <summary>
        /// One account mask split on '-' into up to six positions. Each position is held as a SQL
        /// LIKE pattern (Expression) and, when that pattern is a plain integer, as its number
        /// (Value). A position missing from the mask, or blank in it, is null in both.
        /// </summary>
        public class AccountFilterExpression
        {
			/// <summary>
			/// Compares two masks position by position for RemoveDuplicates. -1 means y is a strict
			/// prefix of x: every position y has matches x exactly, and x has more. 1 means the
			/// reverse, and 0 means they differ at some shared position or end at the same
			/// position. Patterns are compared as exact strings, so "2%" is not treated as covering
			/// "201".
			/// </summary>
			private class FilterExpressionComparer : IComparer<AccountFilterExpression>
			{
				public static FilterExpressionComparer Instance { get; } = new FilterExpressionComparer();

				public int Compare(AccountFilterExpression x, AccountFilterExpression y)
				{
					if (ReferenceEquals(x, y))
					{
						return 0;
					}
					// A null y orders first (-1) and a null x last (1).
					if (ReferenceEquals(y, null))
					{
						return -1;
					}
					if (ReferenceEquals(x, null))
					{
						return 1;
					}
					if (CompareExpressions(x.Expression0, y.Expression0) is {} exp0Value)
					{
						return exp0Value;
					}

					if (CompareExpressions(x.Expression1, y.Expression1) is {} exp1Value)
					{
						return exp1Value;
					}

					if (CompareExpressions(x.Expression2, y.Expression2) is {} exp2Value)
					{
						return exp2Value;
					}

					if (CompareExpressions(x.Expression3, y.Expression3) is {} exp3Value)
					{
						return exp3Value;
					}

					if (CompareExpressions(x.Expression4, y.Expression4) is {} exp4Value)
					{
						return exp4Value;
					}

					if (CompareExpressions(x.Expression5, y.Expression5) is {} exp5Value)
					{
						return exp5Value;
					}

					return 0;
				}

				/// <summary>
				/// Returns null only when both positions hold the same text, which tells Compare to
				/// go on to the next position; every other case ends the comparison.
				/// </summary>
				private static int? CompareExpressions(string exp1, string exp2)
				{
					switch (exp1, exp2)
					{
						case (not null, not null):
							if (!string.Equals(exp1, exp2))
							{
								// Different patterns at the same position make the masks
								// unrelated, reported as 0 rather than an order.
								return 0;
							}
							break;
						case (null, null):
							return 0;
						case (null, not null):
							return 1;
						case (not null, null):
							return -1;
					}

					return null;
				}
			}

	        /// <summary>
	        /// Expression0 to Expression5 hold the first to sixth '-'-separated segments.
	        /// </summary>
	        public string Expression0 { get; }
			public string Expression1 { get; }
			public string Expression2 { get; }
			public string Expression3 { get; }
			public string Expression4 { get; }
			public string Expression5 { get; }

			/// <summary>
			/// Set only where the whole pattern parses as an int: "07" at a later position gives 7,
			/// while "2%" gives null.
			/// </summary>
			public int? Value0 { get; }
			public int? Value1 { get; }
			public int? Value2 { get; }
			public int? Value3 { get; }
			public int? Value4 { get; }
			public int? Value5 { get; }

			/// <summary>
			/// Rejects a blank mask with ArgumentException, and a mask that fails the
			/// allowed-pattern regex with FormatException, before splitting. Segments after the
			/// sixth are never read.
			/// </summary>
			private AccountFilterExpression(string accountFilterExpression)
			{
				if (string.IsNullOrWhiteSpace(accountFilterExpression))
				{
					throw new ArgumentException(null, nameof(accountFilterExpression));
				}

				ValidateExpression(accountFilterExpression);

				// An empty segment leaves its position null while later ones still fill: "201--5"
				// gives Expression1 null and Expression2 "5".
				var expressions = accountFilterExpression.Split('-');
				(Expression0, Value0) = ConvertToSqlLikeExpressionOrNull(expressions, 0);
				(Expression1, Value1) = ConvertToSqlLikeExpressionOrNull(expressions, 1);
				(Expression2, Value2) = ConvertToSqlLikeExpressionOrNull(expressions, 2);
				(Expression3, Value3) = ConvertToSqlLikeExpressionOrNull(expressions, 3);
				(Expression4, Value4) = ConvertToSqlLikeExpressionOrNull(expressions, 4);
				(Expression5, Value5) = ConvertToSqlLikeExpressionOrNull(expressions, 5);
			}

			/// <summary>
			/// Swaps wildcards ('*' to '%', '?' to '_') and trims. Position 0 keeps its leading
			/// zeros, while later positions drop them and keep an all-zero segment as "0". At a
			/// later position, "007" gives ("7", 7), "000" gives ("0", 0) and "1?" gives ("1_",
			/// null).
			/// </summary>
			private static (string, int?) ConvertToSqlLikeExpressionOrNull(string[] expressions, int index)
			{
				if (index < 0 || index >= expressions.Length || string.IsNullOrWhiteSpace(expressions[index]))
				{
					return (null, null);
				}

				var expression = expressions[index];
				expression = expression.Replace('*', '%').Replace('?', '_').Trim();

				if (index == 0)
				{
					if (!int.TryParse(expression, out int intVal))
					{
						return (expression, null);
					}

					return (expression, intVal);
				}

				expression = expression.All(x => x == '0') ? "0" : expression.TrimStart('0');
				if (!int.TryParse(expression, out int value))
				{
					return (expression, null);
				}

				return (expression, value);
			}

			/// <summary>
			/// Null or blank input gives an empty array. Otherwise the text is split on ';' with
			/// empty entries dropped, and every mask is validated, so one bad mask fails the whole
			/// list with FormatException even when a "*" is present. Then a lone "*" empties the
			/// list, exact textual repeats are removed, and masks prefixed by a shorter mask are
			/// dropped.
			/// </summary>
			public static AccountFilterExpression[] Parse(string accountFilterExpressions)
			{
				if (string.IsNullOrWhiteSpace(accountFilterExpressions))
				{
					return Array.Empty<AccountFilterExpression>();
				}

				var expressions = accountFilterExpressions.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				ValidateExpressions(expressions);

				// Distinct works on the raw strings before construction, and RemoveDuplicates on
				// the parsed positions, so "201;201-01" keeps only "201".
				return RemoveDuplicates(OptimizeExpressions(expressions)
					.Distinct()
					.Select(x => new AccountFilterExpression(x))
					.ToArray()).ToArray();
			}

            /// <summary>
            /// Keys each mask by a level number. With no parent value, the level counts the filled
            /// positions after the first: "201-1-%" gives 2 and "201" gives 0, a range of 0 to 5.
            /// </summary>
            public static Dictionary<int, AccountFilterExpression[]> GroupFiltersByLevel(AccountFilterExpression[] filterExpression, IAccountSort parentAccountSort)
            {
                bool parentHasValue = parentAccountSort.HasValue();
                if (!parentHasValue)
                {
	                return filterExpression
		                .GroupBy(x => {
			                int level = !string.IsNullOrEmpty(x.Expression1) ? 1 : 0;
			                level += !string.IsNullOrEmpty(x.Expression2) ? 1 : 0;
			                level += !string.IsNullOrEmpty(x.Expression3) ? 1 : 0;
			                level += !string.IsNullOrEmpty(x.Expression4) ? 1 : 0;
			                level += !string.IsNullOrEmpty(x.Expression5) ? 1 : 0;
			                return level;
		                })
		                .ToDictionary(g => g.Key, g => g.ToArray());
                }

	            // With a parent set, the count starts at 1 and adds one for each of positions 1 to
	            // 5 that the mask fills or the parent has non-zero. Parent (201, 3, 0, 0, 0, 0)
	            // with mask "201-3-5" gives 3; the range is 1 to 6.
	            return filterExpression
		            .GroupBy(x => {
			            int level = 1;
			            level += !string.IsNullOrEmpty(x.Expression1) || parentAccountSort.Sort1 != 0 ? 1 : 0;
			            level += !string.IsNullOrEmpty(x.Expression2) || parentAccountSort.Sort2 != 0 ? 1 : 0;
			            level += !string.IsNullOrEmpty(x.Expression3) || parentAccountSort.Sort3 != 0 ? 1 : 0;
			            level += !string.IsNullOrEmpty(x.Expression4) || parentAccountSort.Sort4 != 0 ? 1 : 0;
			            level += !string.IsNullOrEmpty(x.Expression5) || parentAccountSort.Sort5 != 0 ? 1 : 0;
			            return level;
		            })
		            .ToDictionary(g => g.Key, g => g.ToArray());
            }

			/// <summary>
			/// Keeps a mask only when Compare returns 0 or 1 against every mask, so any mask that
			/// has another mask as a strict prefix is dropped. Every pair is compared, so the work
			/// grows with the square of the count.
			/// </summary>
			private static IEnumerable<AccountFilterExpression> RemoveDuplicates(AccountFilterExpression[] filterExpressions)
			{
				return filterExpressions.Where(expression =>
					filterExpressions.All(x => AccountFilterExpression.FilterExpressionComparer.Instance.Compare(expression, x) >= 0));
			}

			private static void ValidateExpressions(string[] expressions)
			{
				foreach (var expression in expressions)
				{
					ValidateExpression(expression);
				}
			}

			/// <summary>
			/// AllowedFilterExpressionRegex alone decides which masks are accepted; the exception
			/// message includes the offending mask.
			/// </summary>
			private static void ValidateExpression(string expression)
			{
				if (!AccountFiltersConstans.AllowedFilterExpressionRegex.IsMatch(expression))
				{
					throw new FormatException("Niepoprawne konto/maska: " + expression);
				}
			}

			/// <summary>
			/// A lone "*" anywhere in the list, spaces around it allowed, replaces the whole list
			/// with no masks at all.
			/// </summary>
			private static string[] OptimizeExpressions(string[] expressions)
			{
				if (expressions.Any(x => x?.Trim() == "*"))
				{
					return Array.Empty<string>();
				}

				return expressions;
			}
        }

        public enum AccountKindEnum
        {
            Active,
            Inactive
        }

        public enum CurrencyFilterModeEnum
        {
            ForeignCurrency,
			Zl,
            All
        }
    }
}
