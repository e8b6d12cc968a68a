/*
 * Holds an account's six position numbers as read-only values that only a constructor sets, so an
 * instance never changes after it is built.
 */
using PrilaDex.FK.Api.BusinessLayer.Interfaces;

namespace PrilaDex.FK.Api.DAL.Helpers
{
    /// <summary>
    /// The position numbers of an account, as a value of their own.
    /// </summary>
    public class AccountSort : IAccountSort
    {
        /// <summary>
        /// Leaves all six numbers at 0 for good, since the properties have no setter.
        /// </summary>
        public AccountSort()
        {
        }

        /// <summary>
        /// Copies the six ints of the source, so later changes to it do not reach this copy; a null
        /// source throws NullReferenceException.
        /// </summary>
        public AccountSort(IAccountSort accountSort)
            : this(accountSort.Sort0, accountSort.Sort1, accountSort.Sort2, accountSort.Sort3, accountSort.Sort4, accountSort.Sort5)
        {
        }

        public AccountSort(int sort0, int sort1, int sort2, int sort3, int sort4, int sort5)
        {
            Sort0 = sort0;
            Sort1 = sort1;
            Sort2 = sort2;
            Sort3 = sort3;
            Sort4 = sort4;
            Sort5 = sort5;
        }

        public int Sort0 { get; }
        public int Sort1 { get; }
        public int Sort2 { get; }
        public int Sort3 { get; }
        public int Sort4 { get; }
        public int Sort5 { get; }
    }
}
