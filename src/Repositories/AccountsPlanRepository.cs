/*
 * Answers lookups and existence checks against a year's chart of accounts, where an account is a
 * hyphen-separated string: a synthetic number followed by up to five level values (wart1..wart5),
 * each paired with a type column (typ1..typ5). Repository methods parse that string into numbers,
 * then query the plan through Entity Framework or through SQL functions. Every database method
 * except GetAccountsWithBranches opens its own context for the call. AccountsExistanceFilter turns
 * a wildcard mask into an expression tree over plan rows. For each level it also accepts
 * dictionary-typed rows whose element kind matches the mask, and it caches those kinds per
 * instance.
 */
using LinqKit;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Forte.Dictionaries.DAL;
using PrilaDex.Forte.Dictionaries.Interfaces.Dto;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace PrilaDex.FK.Api.DAL.Repositories
{
	public class AccountsPlanRepository : IAccountsPlanRepository
	{
		/// <summary>
		/// Set only by the two-argument constructor and left null by the parameterless one;
		/// GetAccountsWithBranches is the only reader, so that method needs the injected context.
		/// </summary>
		private readonly FkApiDbContext _dbContext;

		private AccountsExistanceFilter existanceFilter = new AccountsExistanceFilter();

		public AccountsPlanRepository() { }

		public AccountsPlanRepository(FkApiDbContext dbContext, IDateProvider dateProvider)
		{
			_dbContext = dbContext;
		}

		/// <summary>
		/// Pobiera z bazy danych analityk o podanym numerze w wybranym roku.
		/// </summary>
		/// <param name="yearId">Id wybranego roku.</param>
		/// <param name="account">Numer konta syntetycznego do znalezienia.</param>
		/// <returns></returns>
		public AccountsPlanDTO GetByYearAndAccountString(int yearId, string account)
		{
			// Split always yields at least one element, so the parser below can read index 0. A
			// segment longer than six characters rejects the whole lookup.
			string[] accountConstituents = account.Split('-');
			if (accountConstituents.Any(x => x.Length > 6))
			{
				return null;
			}
			// Missing levels come back as 0, so "201-3" asks for syntet 201, wart1 3 and
			// wart2..wart5 equal to 0.
			var prepAccount = GetAccountFromList(accountConstituents);
			using (FkApiDbContext dbContext = new FkApiDbContext())
			{
				// A synthetic of 0 matches any synthetic. Every level must equal its parsed value
				// with a type below 1, so rows with a dictionary-typed level are never found here.
				// SingleOrDefault throws if two rows match.
				return dbContext.AccountsPlan.Where(x => x.rokId == yearId
							&& (prepAccount.Item1 == 0 || x.syntet == prepAccount.Item1)
							&& ((x.wart1 == prepAccount.Item2 && x.typ1 < 1))
							&& ((x.wart2 == prepAccount.Item3 && x.typ2 < 1))
							&& ((x.wart3 == prepAccount.Item4 && x.typ3 < 1))
							&& ((x.wart4 == prepAccount.Item5 && x.typ4 < 1))
							&& ((x.wart5 == prepAccount.Item6 && x.typ5 < 1))).SingleOrDefault();
			}
		}

		/// <summary>
		/// Pobiera z bazy danych analityk wraz z gałęziami o podanych numerach w wybranym roku.
		/// </summary>
		/// <param name="accountsIds">Id kont do znalezienia.</param>
		/// <param name="yearId">Id wybranego roku.</param>
		/// <returns></returns>
		public List<AccountWithArrangementsDTO> GetAccountsWithBranches(IEnumerable<int> accountsIds, int yearId,
			int balanceArrangementId, int profitAndLossArrangementId)
		{
			// Ids go to SQL Server as one table-valued parameter rather than one parameter per id,
			// so the list length does not change the query text.
			var accountsIdsDataTable = CreateGetBranchesDataTable(accountsIds);
			var sqlParameters = CreateGetBranchesSqlParameters(accountsIdsDataTable, yearId, balanceArrangementId,
				profitAndLossArrangementId);

			return _dbContext.Database
				.SqlQuery<AccountWithArrangementsDTO>("SELECT * FROM [FK].[GetAccountsPlanBranches](@accountsIds, @yearId, @balanceId, @profitId)", sqlParameters.ToArray())
				.ToList();
		}

		/// <summary>
		/// Sprawdza, czy wskazane konto analityczne istnieje w wybranym roku.
		/// </summary>
		/// <param name="yearId">Id wybranego roku.</param>
		/// <param name="account">Numer konta syntetycznego do znalezienia.</param>
		/// <returns></returns>
		public bool CheckIfAccountExistInSpecificYear(int yearId, string account)
		{
			string[] accountConstituents = account.Split('-');
			if (accountConstituents.Any(x => x.Length > 6))
			{
				return false;
			}
			var prepAccount = GetAccountFromList(accountConstituents);
			using (FkApiDbContext dbContext = new FkApiDbContext())
			{
				// Unlike GetByYearAndAccountString, a level whose type is above 0 passes whatever
				// its value is. A typed level therefore does not block the match.
				return dbContext.AccountsPlan.Any(x => x.rokId == yearId
							&& (prepAccount.Item1 == 0 || x.syntet == prepAccount.Item1)
							&& ((x.wart1 == prepAccount.Item2 && x.typ1 < 1) || x.typ1 > 0)
							&& ((x.wart2 == prepAccount.Item3 && x.typ2 < 1) || x.typ2 > 0)
							&& ((x.wart3 == prepAccount.Item4 && x.typ3 < 1) || x.typ3 > 0)
							&& ((x.wart4 == prepAccount.Item5 && x.typ4 < 1) || x.typ4 > 0)
							&& ((x.wart5 == prepAccount.Item6 && x.typ5 < 1) || x.typ5 > 0));
			}
		}

		/// <summary>
		/// A segment that fails to parse stays 0, so "201-ab" gives (201, 0, 0, 0, 0, 0). Segments
		/// beyond the sixth are ignored.
		/// </summary>
		private Tuple<int, int, int, int, int, int> GetAccountFromList(IList<string> list)
		{
			int synthetic = 0;
			int.TryParse(list[0], out synthetic);
			int level1 = 0;
			int.TryParse(list.Count >= 2 ? list[1] : "0", out level1);
			int level2 = 0;
			int.TryParse(list.Count >= 3 ? list[2] : "0", out level2);
			int level3 = 0;
			int.TryParse(list.Count >= 4 ? list[3] : "0", out level3);
			int level4 = 0;
			int.TryParse(list.Count >= 5 ? list[4] : "0", out level4);
			int level5 = 0;
			int.TryParse(list.Count >= 6 ? list[5] : "0", out level5);
			return new Tuple<int, int, int, int, int, int>(synthetic, level1, level2, level3, level4, level5);
		}


		/// <summary>
		/// Sprawdza, czy dowolne konto analityczne objęte wcześniej podaną maską wilcard istnieje w wybranym roku.
		/// </summary>
		/// <param name="yearId">Id wybranego roku.</param>
		/// <param name="account">Numer konta syntetycznego wraz z maską do znalezienia.</param>
		/// <returns></returns>
		public bool CheckIfMaskTargetsAnyAccountInSpecificYear(int yearId, string account)
		{
			List<SqlParameter> sqlQueryParams = new List<SqlParameter>();
			// Parametr 0 - rokId
			sqlQueryParams.Add(new SqlParameter("@rokId", yearId));
			// Parametr 1-5 - syntet, wart1,...5
			string[] accountConstituents = account.Split('-').ToArray();
			for (int wildcardNum = 0; wildcardNum < 6; wildcardNum++)
			{
				// Missing levels are sent as empty strings, so exactly seven parameters always
				// reach the SQL function.
				string wildcardStr = wildcardNum < accountConstituents.Length ? accountConstituents[wildcardNum] : "";
                // Mask characters map to SQL LIKE wildcards: "?" becomes "_" (one character) and
                // "*" becomes "%" (any run).
                wildcardStr = wildcardStr.Replace("?", "_");
                wildcardStr = wildcardStr.Replace("*", "%");
				if (wildcardNum == 0)
				{
					// Leading zeros are stripped from the synthetic part only. For "010-?-*" the
					// parameters are syntLike "10", wart1Like "_", wart2Like "%" and
					// wart3Like..wart5Like "".
					while (wildcardStr.StartsWith("0"))
					{
						wildcardStr = wildcardStr.Substring(1);
					}
					sqlQueryParams.Add(new SqlParameter($"@syntLike", wildcardStr));
				}
				else
				{
					sqlQueryParams.Add(new SqlParameter($"@wart{wildcardNum}Like", wildcardStr));
				}
			}

			using (FkApiDbContext dbContext = new FkApiDbContext())
			{
				// The scalar function returns one bool row, and Single takes it.
				return dbContext.Database.SqlQuery<bool>(@"select [FK].[fk_CheckIfAnyAccountTargetsMask](@rokId, @syntLike, @wart1Like, @wart2Like, @wart3Like, @wart4Like, @wart5Like)",
					sqlQueryParams.ToArray()).Single();
			}
		}

		public List<string> FindAccountsOverDeclaredLevel(List<string> accountList, int maxLevel)
		{
			 // The count includes the synthetic segment, so with maxLevel 2 "201-1-2" (three
			 // segments) is returned and "201-1" is not. Null or empty entries are dropped rather
			 // than counted.
			 return accountList.Where(account => !string.IsNullOrEmpty(account)).Where(account => account.Split('-').Length > maxLevel).ToList();
			
		}

		private DataTable CreateGetBranchesDataTable(IEnumerable<int> accountsIds)
		{
			var dataTable = new DataTable();

			dataTable.Columns.Add("id", typeof(int));

			// One row per id, in input order and with duplicates kept; the table shape must match
			// the "[fk].[tUniqueIdSet]" type named below.
			foreach (var accountId in accountsIds)
			{
				dataTable.Rows.Add(accountId);
			}

			return dataTable;
		}

		private List<SqlParameter> CreateGetBranchesSqlParameters(DataTable accountsIdsDataTable, int yearId,
			int balanceArrangementId, int profitAndLossArrangementId)
		{
			return new List<SqlParameter>
			{
				new SqlParameter("@accountsIds", SqlDbType.Structured)
				{
					// A structured parameter needs TypeName so the server can bind the DataTable
					// to that table type.
					Value = accountsIdsDataTable,
					TypeName = "[fk].[tUniqueIdSet]"
				},
				new SqlParameter("@yearId", SqlDbType.Int)
				{
					Value = yearId
				},
				new SqlParameter("@balanceId", SqlDbType.Int)
				{
					Value = balanceArrangementId
				},
				new SqlParameter("@profitId", SqlDbType.Int)
				{
					Value = profitAndLossArrangementId
				}
			};
		}

		public void OptimizeReadingAfterAccountsPlanCreation()
		{
			using (var dbContext = new PrilaDex.Common.SQL.DAL.BaseDbContext(null, true))
			{
				// Rebuilds statistics on the plan table from every row instead of a sample, so
				// later reads of a freshly built plan get query plans that fit its new size.
				dbContext.Database.ExecuteSqlCommand(@"UPDATE STATISTICS fk.plankont WITH FULLSCAN");
			}
		}

		/// <summary>
		/// Pobiera konta syntetyczne wybranego roku.
		/// </summary>
		/// <param name="yearId">Id wybranego roku.</param>
		/// <param name="accounts">Lista numerów kont syntetycznych wyszukiwanych.</param>
		/// <param name="skipLowerThan100">Czy pomijać konta poniżej 100 stawienie na true, pominie konta poniżej 100.</param>
		/// <returns>Lista kont syntetycznych o podanym numerze wybranego roku.</returns>
		public List<AccountsPlanDTO> GetSyntheticsByYearAndAccounts(short yearId, List<string> accounts, bool skipLowerThan100)
		{
			using (FkApiDbContext dbContext = new FkApiDbContext())
			{
				// Only synthetic rows are taken (analit 0, typ1 0). Accounts match by text prefix:
				// "20" matches 20, 200 and 2015. With skipLowerThan100 set, 20 itself is excluded.
				return dbContext.AccountsPlan.Where(x => x.rokId == yearId && x.analit == 0 && x.syntet >= (skipLowerThan100 == true ? 100 : 0) && x.typ1 == 0 && accounts.Any(y => x.syntet.ToString().StartsWith(y))).ToList();
			}
		}

		public int? GetSpecialAccountSyntheticByYearAndType(short yearId, int type)
		{
			try
			{
				using (FkApiDbContext dbContext = new FkApiDbContext())
				{
					var parameters = new List<SqlParameter>
					{
						new SqlParameter("@yearId", yearId),
						new SqlParameter("@type", type)
					};

					// Single on a TOP 1 result throws when no row exists. The catch turns that
					// into null; any other failure goes on to the caller.
					return dbContext.Database
							.SqlQuery<int>(@"SELECT TOP 1 [synt] FROM FK.KontaSpec WHERE typ=@type AND rokId=@yearId", parameters.ToArray())
							.Single();
				}
			}
			catch (InvalidOperationException)
			{
				return null;
			}
		}

		public List<AccountsPlanDTO> GetAccountsByYear(int yearId)
		{ 
			try
			{
				using (FkApiDbContext dbContext = new FkApiDbContext())
				{

					return dbContext.AccountsPlan.Where(x => x.rokId == yearId).ToList();
				}
			}
			catch (Exception)
			{
				// Any failure, not just a missing year, yields null. Callers must therefore tell
				// null apart from an empty list.
				return null;
			}
		}
	}

	/// <summary>
	/// Builds the mask predicate for plan rows. It first consults dictionary elements to learn
	/// which typed levels a mask may also stand for.
	/// </summary>
	public class AccountsExistanceFilter
	{
		/// <summary>
		/// Cache from the raw text of a level mask to the element kinds it selects. It is filled by
		/// initElementKindsOnMasks and kept for the life of the instance, so repeated masks skip
		/// the dictionary query.
		/// </summary>
		private Dictionary<string, IEnumerable<int>> elementKindsOnMasks = new Dictionary<string, IEnumerable<int>>();
		/// <summary>
		/// Stays null until first needed, then holds every distinct positive type found in any typ
		/// column of the plan, across all years.
		/// </summary>
		private List<int> availableElementKinds;

		public Expression<Func<AccountsPlanDTO, bool>> CreateExpressionOnMask(int yearId, string account)
		{
			string[] accountConstituents = account.Split('-');
			if (accountConstituents.Length != 0)
			{
				// Only segments after the synthetic are looked up, since the synthetic level has
				// no type column.
				initElementKindsOnMasks(accountConstituents.Skip(1).ToArray());
			}

			if (accountConstituents[0].StartsWith("0"))
			{
				accountConstituents[0] = accountConstituents[0].Substring(1);
			}
			if (accountConstituents[0].StartsWith("00"))
			{
				accountConstituents[0] = accountConstituents[0].Substring(2);
			}
			ParameterExpression itemExpression = Expression.Parameter(typeof(AccountsPlanDTO));
			// wyrażenie powtarzalne dla wszystkich kont
			MemberExpression yearProperty = Expression.Property(itemExpression, nameof(AccountsPlanDTO.rokId));

			List<BinaryExpression> expBinaries = new List<BinaryExpression>();
			// The year test is always the first conjunct, so every predicate built here is bound
			// to one year.
			expBinaries.Add(Expression.Equal(yearProperty, Expression.Constant((short)yearId)));

			int level = 0;
			foreach (string maskPart in accountConstituents)
			{
				int accountLevel = level++;

				// An empty segment is treated as "*", and "*" yields no condition at all. Such a
				// level is skipped and any value passes.
				var tmpExp = GetExpressions4Mask((maskPart == string.Empty) ? "*" : maskPart, itemExpression,
						GetPlanKontProperty4Level(accountLevel, itemExpression));
				if (tmpExp == null)
				{
					continue;
				}


				if (accountLevel != 0)
				{
					var typ = GetPlanKontTypProperty4Level(accountLevel, itemExpression);
					if (typ != null)
					{
						// A level value only counts when that level's type is below 1 (an ordinary
						// level is 0). The bitwise And/Or on bool expressions are evaluated without
						// short-circuit, which is harmless for query translation.
						tmpExp = Expression.And(tmpExp, Expression.LessThan(typ, Expression.Constant(1)));
					}
					// The result is (value matches AND type < 1) OR type equals one of the mask's
					// element kinds. A typed level therefore passes on its kind alone, without
					// checking its value.
					if (elementKindsOnMasks.ContainsKey(maskPart) && elementKindsOnMasks[maskPart].Any())
					{
						foreach (int elementKind in elementKindsOnMasks[maskPart])
						{
							tmpExp = Expression.Or(tmpExp, Expression.Equal(typ, Expression.Constant(elementKind)));
						}
					}
				}
				else
				{
					// The synthetic also matches the mask with its first character dropped. For
					// "?5" that adds syntet == 5 alongside two-digit values ending in 5.
					string newMask = maskPart.Substring(1);
					var shortenedMaskExp = GetExpressions4Mask((newMask == string.Empty) ? "*" : newMask, itemExpression,
						GetPlanKontProperty4Level(accountLevel, itemExpression));
					if (shortenedMaskExp != null)
					{
						tmpExp = Expression.Or(tmpExp, shortenedMaskExp);
					}
				}
				expBinaries.Add(tmpExp);
			}
			if (!expBinaries.Any())
			{
				return a => true;
			}
			else
			{
				// All level conditions are joined with And under the year test.
				var exp2 = AndExpressionFrom(expBinaries);

				return Expression.Lambda<Func<AccountsPlanDTO, bool>>(exp2, itemExpression);
			}
		}

		/// <summary>
		/// Turns one mask segment into a numeric range and digit test on the given property. It
		/// returns null for "*", or when no rule applies.
		/// </summary>
		private BinaryExpression GetExpressions4Mask(string maskElement, ParameterExpression itemExpression,
			MemberExpression planProperty)
		{
			List<BinaryExpression> result = new List<BinaryExpression>();
			// "*" anywhere in the segment disables filtering for that level.
			if (maskElement.Contains("*"))
			{
				return null;
			}
			int idx;
			int odx;
			// A plain number gives an exact match, so "12" means the value equals 12.
			if (int.TryParse(maskElement, out idx))
			{
				var maskValueExpression = Expression.Constant(idx);
				return Expression.Equal(planProperty, maskValueExpression);
			}
			odx = 0;
			int idm = 0;
			// A leading digit d narrows the range to the band starting with d. For "2?", idm =
			// 3*10 = 30 and odx = 1*10 = 10. A failed parse leaves odx at 0.
			if (int.TryParse(maskElement.Substring(0, 1), out odx) && odx > 0)
			{
				idm = (odx + 1) * (int)(Math.Pow(10, (maskElement.Length - 1)));
				odx = (odx - 1) * (int)(Math.Pow(10, (maskElement.Length - 1)));
			}
			// For "2?" the bounds become > 10-1+10 = 19, < 100 and < 30, that is 20..29. For "1??"
			// they become > 99, < 1000 and < 200, that is 100..199.
			if (maskElement.Contains("?"))
			{
				var odxExp = Expression.Constant((int)(Math.Pow(10, (maskElement.Length - 1)) - 1 + odx));
				var idxExp = Expression.Constant((int)(Math.Pow(10, maskElement.Length)));
				result.Add(Expression.GreaterThan(planProperty, odxExp));
				result.Add(Expression.LessThan(planProperty, idxExp));
				if (idm > 0)
				{
					result.Add(Expression.LessThan(planProperty, Expression.Constant(idm)));
				}
			}
			// A trailing digit fixes the last digit. "1?5" keeps 105, 115, ... 195.
			if (int.TryParse(maskElement.Substring(maskElement.Length - 1, 1), out idx))
			{
				var modulus = Expression.Modulo(planProperty, Expression.Constant(10));
				result.Add(Expression.Equal(modulus, Expression.Constant(idx)));
			}
			// For three-character segments a middle digit fixes the tens digit. "?2?" adds 19 <
			// value % 100 < 30, and "?0?" adds only value % 100 < 10.
			if (maskElement.Length == 3 && int.TryParse(maskElement.Substring(1, 1), out idx))
			{
				if (idx > 0)
				{
					var modulus1 = Expression.Modulo(planProperty, Expression.Constant(100));
					result.Add(Expression.GreaterThan(modulus1, Expression.Constant(idx * 10 - 1)));
				}
				var modulus2 = Expression.Modulo(planProperty, Expression.Constant(100));
				result.Add(Expression.LessThan(modulus2, Expression.Constant((idx + 1) * 10)));
			}

			// When no rule applied the list is empty and null is returned, so callers treat the
			// level as unrestricted.
			return AndExpressionFrom(result);
		}


		private void initElementKindsOnMasks(string[] masks)
		{
			if (availableElementKinds == null)
			{
				initAvailableElementKinds();
			}
			// When the plan has no typed levels, the dictionary is never queried and the cache
			// stays empty.
			if (!availableElementKinds.Any())
			{
				return;
			}
			foreach (string maskElement in masks)
			{
				// Keyed on the exact segment text, so "1?" and "01?" are cached separately.
				if (!elementKindsOnMasks.ContainsKey(maskElement))
				{
					elementKindsOnMasks.Add(maskElement, this.findElementKinds4Mask(maskElement));
				}
			}
		}

		private void initAvailableElementKinds()
		{
			availableElementKinds = new List<int>();
			using (FkApiDbContext dbContext = new FkApiDbContext())
			{
				// Each of the five type columns is scanned in turn; the Contains check removes
				// values repeated across columns.
				foreach (int typ1 in dbContext.AccountsPlan.Where(a => a.typ1 > 0).Select(a => a.typ1).Distinct())
				{
					if (!availableElementKinds.Contains(typ1))
					{
						availableElementKinds.Add(typ1);
					}
				}
				foreach (int typ2 in dbContext.AccountsPlan.Where(a => a.typ2 > 0).Select(a => a.typ2).Distinct())
				{
					if (!availableElementKinds.Contains(typ2))
					{
						availableElementKinds.Add(typ2);
					}
				}
				foreach (int typ3 in dbContext.AccountsPlan.Where(a => a.typ3 > 0).Select(a => a.typ3).Distinct())
				{
					if (!availableElementKinds.Contains(typ3))
					{
						availableElementKinds.Add(typ3);
					}
				}
				foreach (int typ4 in dbContext.AccountsPlan.Where(a => a.typ4 > 0).Select(a => a.typ4).Distinct())
				{
					if (!availableElementKinds.Contains(typ4))
					{
						availableElementKinds.Add(typ4);
					}
				}
				foreach (int typ5 in dbContext.AccountsPlan.Where(a => a.typ5 > 0).Select(a => a.typ5).Distinct())
				{
					if (!availableElementKinds.Contains(typ5))
					{
						availableElementKinds.Add(typ5);
					}
				}
			}
		}

		/// <summary>
		/// Lista typów elementów słownikowych dla kt?rych mask odpowiada SumOrder (słowniki typowane)
		/// </summary>
		/// <param name="mask"></param>
		/// <returns></returns>
		private IEnumerable<int> findElementKinds4Mask(string mask)
		{
			// Applies the same mask rules to CmnDictionaryElement.Order. The dictionaries whose
			// elements match give the element kinds for that mask.
			ParameterExpression itemExpression = Expression.Parameter(typeof(CmnDictionaryElement));

			MemberExpression propertyMemberExpression = Expression.Property(itemExpression, "Order");

			List<BinaryExpression> expBinaries = new List<BinaryExpression>();
			BinaryExpression bin = GetExpressions4Mask((mask == string.Empty) ? "*" : mask, itemExpression,
				propertyMemberExpression);
			// A "*" or empty mask selects no kinds, so no typed-level alternatives are added for
			// it.
			if (bin == null)
			{
				return new int[] { };
			}
			expBinaries.Add(bin);

			BinaryExpression exp = null;
			foreach (BinaryExpression expItem in expBinaries)
			{
				if (exp == null)
				{
					exp = expItem;
				}
				else
				{
					exp = Expression.And(exp, expItem);
				}
			}
			Expression<Func<CmnDictionaryElement, bool>> lambda = Expression.Lambda<Func<CmnDictionaryElement, bool>>(exp, itemExpression);
			using (DictionariesDbContext dbContext = new DictionariesDbContext())
			{
				// The SelectMany and Where pair runs in memory as an intersection. It keeps only
				// dictionary ids that also occur as a type value in the plan.
				var result = dbContext.Set<CmnDictionaryElement>().Where(lambda).Select(e => e.DictionaryId).Distinct().ToArray().SelectMany(ekId => availableElementKinds, (ekId, a) => new { ekId = ekId, a = a }).Where(a => a.ekId == a.a).Select(a => a.ekId).ToList();
				result.Add(1000004);
				return result.ToArray();
			}
		}

		/// <summary>
		/// Level 0 maps to syntet and levels 1..5 to wart1..wart5. CreateExpressionOnMask walks
		/// segments in order, so segment index equals level.
		/// </summary>
		private MemberExpression GetPlanKontProperty4Level(int accountLevel, ParameterExpression itemExpression)
		{
			string idProperty = string.Empty;
			switch (accountLevel)
			{
				case 0:
					idProperty = nameof(AccountsPlanDTO.syntet);
					break;
				case 1:
					idProperty = nameof(AccountsPlanDTO.wart1);
					break;
				case 2:
					idProperty = nameof(AccountsPlanDTO.wart2);
					break;
				case 3:
					idProperty = nameof(AccountsPlanDTO.wart3);
					break;
				case 4:
					idProperty = nameof(AccountsPlanDTO.wart4);
					break;
				case 5:
					idProperty = nameof(AccountsPlanDTO.wart5);
					break;
			}
			return Expression.Property(itemExpression, idProperty);
		}

		/// <summary>
		/// The synthetic level has no type column, hence null for level 0.
		/// </summary>
		private MemberExpression GetPlanKontTypProperty4Level(int accountLevel,
			ParameterExpression itemExpression)
		{
			string typProperty = string.Empty;
			switch (accountLevel)
			{
				case 0:
					return null;
				case 1:
					typProperty = nameof(AccountsPlanDTO.typ1);
					break;
				case 2:
					typProperty = nameof(AccountsPlanDTO.typ2);
					break;
				case 3:
					typProperty = nameof(AccountsPlanDTO.typ3);
					break;
				case 4:
					typProperty = nameof(AccountsPlanDTO.typ4);
					break;
				case 5:
					typProperty = nameof(AccountsPlanDTO.typ5);
					break;
			}
			return Expression.Property(itemExpression, typProperty);
		}

		/// <summary>
		/// Folds the list left to right with And; a single item is returned as is and an empty list
		/// gives null.
		/// </summary>
		private BinaryExpression AndExpressionFrom(IEnumerable<BinaryExpression> expressions)
		{
			BinaryExpression exp = null;
			foreach (BinaryExpression item in expressions)
			{
				if (exp == null)
				{
					exp = item;
				}
				else
				{
					exp = Expression.And(exp, item);
				}
			}
			return exp;
		}
	}
}
