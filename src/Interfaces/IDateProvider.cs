namespace PrilaDex.FK.Api.Interfaces
{
    /// <summary>
    /// Gives the working dates of the logged-on user; the caller of the DAL hands it in.
    /// </summary>
    public interface IDateProvider
    {
        short GetCurrentYearId();
    }
}
