// Stand-in for the maker's dimensioning module (PrilaDex.Dimensioning.Services.Generic): a value of
// a dimension.
namespace PrilaDex.Dimensioning.Services.Generic
{
    /// <summary>
    /// A value of a dimension, by its symbol.
    /// </summary>
    public class DimensionValue
    {
        public string Symbol { get; set; }
    }
}
