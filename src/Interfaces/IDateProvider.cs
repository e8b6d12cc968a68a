namespace PrilaDex.FK.Api.Interfaces
{
    /// <summary>
    /// The working date of the logged-on user, handed in by the caller.
    /// </summary>
    public interface IDateProvider
    {
        short GetCurrentYearId();
    }
}
