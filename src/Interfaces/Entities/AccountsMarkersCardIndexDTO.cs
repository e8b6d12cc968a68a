/*
 * Carries one row of the markers tree: the account with its year, id and shortcut, its six
 * position numbers and two flags.
 */
namespace PrilaDex.FK.Api.Interfaces.Entities
{
    /// <summary>
    /// A row of the account markers tree ([FK].[AccountsMarkersCardIndexView] and
    /// [FK].[AccountsMarkersGetDictionaryOrCardIndexBranch]).
    /// </summary>
    public class AccountsMarkersCardIndexDTO
    {
        /// <summary>
        /// An int rather than a bool, so it keeps the column's numeric value.
        /// </summary>
        public int IsDictionary { get; set; }
        public string Account { get; set; }
        public short YearId { get; set; }
        public int AccountId { get; set; }
        public string AccountShortcut { get; set; }
        /// <summary>
        /// Same names as the members of IAccountSort, though this class does not declare that
        /// interface.
        /// </summary>
        public int Sort0 { get; set; }
        public int Sort1 { get; set; }
        public int Sort2 { get; set; }
        public int Sort3 { get; set; }
        public int Sort4 { get; set; }
        public int Sort5 { get; set; }
        public bool NonTaxAccount { get; set; }
    }
}
