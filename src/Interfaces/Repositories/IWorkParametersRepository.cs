using System;
using PrilaDex.FK.Api.Interfaces.Enums;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Work parameters of the bookkeeping, with notice of their change.
    /// </summary>
    public interface IWorkParametersRepository
    {
        event EventHandler<WorkParametersChangedEventArgs> WorkParametersChanged;

        ContractorDataVerificationSource GetContractorDataVerificationSource();
    }
}
