using System.Collections.Generic;

namespace PrilaDex.FK.Api.Interfaces.Services
{
    /// <summary>
    /// Shows the errors and warnings of an operation and says whether it may go on; the caller of
    /// the DAL hands it in.
    /// </summary>
    public interface ICheckErrorsService
    {
        bool AllowContinue(IList<string> errors, IList<string> warnings, string title);
    }
}
