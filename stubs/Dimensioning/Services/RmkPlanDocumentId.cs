// Stand-in for the maker's dimensioning module (PrilaDex.Dimensioning.Services): the key of a
// billing plan with a creation document.
namespace PrilaDex.Dimensioning.Services
{
    /// <summary>
    /// A plan by its creation record: year, document and record id for settlements.
    /// </summary>
    public record RmkPlanDocumentId(short YearId, int DocumentId, int RecordId) : RmkPlanId;
}
