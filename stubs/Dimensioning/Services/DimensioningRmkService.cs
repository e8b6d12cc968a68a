// Stand-in for the maker's dimensioning module (PrilaDex.Dimensioning.Services): the service that
// gives the dimension splits that the host program's dimensioning keeps for the entries of the
// billing plans (RMK). The dimensioning is the host's and isn't set up here, so the plans have no
// dimensioned items.
using System;
using System.Collections.Generic;

namespace PrilaDex.Dimensioning.Services
{
    /// <summary>
    /// Dimensioned items of billing plans.
    /// </summary>
    public class DimensioningRmkService
    {
        /// <summary>
        /// The dimensioned items of the plans, for the month of periodDate (all months when null).
        /// </summary>
        public IList<RmkItem> GetItems(List<RmkPlanId> planIds, DateTime? periodDate)
        {
            return new List<RmkItem>();
        }
    }
}
