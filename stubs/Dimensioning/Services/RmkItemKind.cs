// Stand-in for the maker's dimensioning module (PrilaDex.Dimensioning.Services): the kind of a
// dimensioned entry of a billing plan.
namespace PrilaDex.Dimensioning.Services
{
    /// <summary>
    /// Kind of a dimensioned entry: of an additional account booked automatically or on demand.
    /// </summary>
    public enum RmkItemKind
    {
        Automatic,
        OnDemand
    }
}
