using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories.Contractors
{
    /// <summary>
    /// Contractors of the shared data and one-time (incidental) contractors of the bookkeeping.
    /// </summary>
    public interface IContractorRepository
    {
        string ReadContractorNameByPosition(int id);

        Contractor ReadContractor(int id);

        Contractor ReadIncidentalContractor(int id, short yearId);

        Contractor ReadContractorByPosition(int position);

        IEnumerable<Contractor> ReadContractorsByNip(string nip);

        IEnumerable<Contractor> ReadIncidentalContractorsByNip(string nip, short yearId);
    }
}
