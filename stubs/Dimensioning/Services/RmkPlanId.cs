// Stand-in for the maker's dimensioning module (PrilaDex.Dimensioning.Services): the key of a
// billing plan whose items are dimensioned; keys of equal values are equal.
namespace PrilaDex.Dimensioning.Services
{
    /// <summary>
    /// Key of a billing plan in the dimensioning.
    /// </summary>
    public abstract record RmkPlanId;
}
