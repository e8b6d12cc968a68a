namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The periods of the financial years (the turnovers per month card index is handed it).
    /// </summary>
    public interface IPeriodRepository
    {
    }
}
