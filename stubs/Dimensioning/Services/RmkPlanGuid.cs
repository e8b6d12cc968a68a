// Stand-in for the maker's dimensioning module (PrilaDex.Dimensioning.Services): the key of a
// billing plan without a creation document.
using System;

namespace PrilaDex.Dimensioning.Services
{
    /// <summary>
    /// A plan without a creation document, by its Guid.
    /// </summary>
    public record RmkPlanGuid(Guid Id) : RmkPlanId;
}
