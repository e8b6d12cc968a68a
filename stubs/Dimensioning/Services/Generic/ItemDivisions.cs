// Stand-in for the maker's dimensioning module (PrilaDex.Dimensioning.Services.Generic): the
// splits of a dimensioned entry.
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Dimensioning.Services.Generic
{
    /// <summary>
    /// The splits of an entry.
    /// </summary>
    public class ItemDivisions : List<ItemDivision>
    {
        /// <summary>
        /// True when every split has a value for each of its dimensions.
        /// </summary>
        public bool IsValid
        {
            get { return this.All(x => x.Dimensions.All(d => !string.IsNullOrEmpty(d.Value?.Symbol))); }
        }
    }
}
