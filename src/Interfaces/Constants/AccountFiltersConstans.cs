using System.Text.RegularExpressions;

namespace PrilaDex.FK.Api.Interfaces.Constants
{
    /// <summary>
    /// Rules of the account masks typed in the card index parameters.
    /// </summary>
    public static class AccountFiltersConstans
    {
        /// <summary>
        /// One mask: positions of digits and the wildcards * and ?, joined by '-'.
        /// </summary>
        public static readonly Regex AllowedFilterExpressionRegex = new Regex(@"^\s*[0-9*?]+(\s*-\s*[0-9*?]+)*\s*$");
    }
}
