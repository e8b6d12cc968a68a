/*
 * Declares reads of one-time contractors, either all of them or those of one short year id. Single
 * reads work by NIP string with a year or by nullable int id. Existence checks work by NIP or by
 * nullable id, each within a year.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// One-time contractors of the financial years.
    /// </summary>
    public interface IOneTimeContractorRepository
    {
        IList<OneTimeContractorDTO> ReadAllOneTimeContractors();

        IList<OneTimeContractorDTO> ReadOneTimeContractors(short yearId);

        OneTimeContractorDTO ReadOneTimeContractor(string nip, short yearId);

        OneTimeContractorDTO ReadOneTimeContractor(int? id);

        bool OneTimeContractorForPeriodExists(string nip, short yearId);

        bool OneTimeContractorForPeriodExists(int? id, short yearId);
    }
}
