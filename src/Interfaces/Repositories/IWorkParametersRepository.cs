using System;
using PrilaDex.FK.Api.Interfaces.Enums;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Work parameters of the company and the event raised when one changes.
    /// </summary>
    public interface IWorkParametersRepository
    {
        event EventHandler<WorkParametersChangedEventArgs> WorkParametersChanged;

        ContractorDataVerificationSource GetContractorDataVerificationSource();
    }
}
