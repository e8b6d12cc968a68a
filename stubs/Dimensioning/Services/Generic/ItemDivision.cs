// Stand-in for the maker's dimensioning module (PrilaDex.Dimensioning.Services.Generic): one split
// of a dimensioned entry.
using System.Collections.Generic;

namespace PrilaDex.Dimensioning.Services.Generic
{
    /// <summary>
    /// A split: its amount, kind and percent, and its value in each dimension (by name).
    /// </summary>
    public class ItemDivision
    {
        public decimal Amount { get; set; }

        public int DivisionType { get; set; }

        public decimal DivisionPercent { get; set; }

        public IDictionary<string, DimensionValue> Dimensions { get; set; } = new Dictionary<string, DimensionValue>();
    }
}
