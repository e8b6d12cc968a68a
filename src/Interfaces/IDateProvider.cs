using System;

namespace PrilaDex.FK.Api.Interfaces
{
    /// <summary>
    /// Gives the working dates of the program; the caller of the DAL hands it in.
    /// </summary>
    public interface IDateProvider
    {
        short GetCurrentYearId();

        DateTime GetCurrentPostingDate();
    }
}
