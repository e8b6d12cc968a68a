using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PrilaDex.FK.Api.BusinessLayer.BillingPlanDomainModel
{
    /// <summary>
    /// An account number: the synthetic account and its analytical levels joined by "-", e.g.
    /// "402-1-3".
    /// </summary>
    public class DocumentAccount
    {
        public DocumentAccount(string number)
        {
            Number = number;
        }

        /// <summary>
        /// The number of the given levels; zero levels at the end are left out, so (402, 1, 3, 0,
        /// 0, 0) gives "402-1-3".
        /// </summary>
        public DocumentAccount(params int[] levels)
        {
            int count = levels.Length;
            while (count > 1 && levels[count - 1] == 0)
            {
                count--;
            }
            Number = string.Join("-", levels.Take(count));
        }

        public string Number { get; }

        /// <summary>
        /// The levels of the number, after checking that each is written with digits only.
        /// </summary>
        /// <exception cref="BusinessException">The number is empty or a level is not a number.</exception>
        public IEnumerable<int> CheckForInvalidAccountThenParse()
        {
            string[] levels = string.IsNullOrWhiteSpace(Number) ? new string[0] : Number.Split('-');
            if (levels.Length == 0 || levels.Any(x => !int.TryParse(x, NumberStyles.None, CultureInfo.InvariantCulture, out _)))
            {
                throw new BusinessException($"Niepoprawny numer konta: '{Number}'.");
            }
            return levels.Select(x => int.Parse(x, NumberStyles.None, CultureInfo.InvariantCulture)).ToList();
        }
    }
}
