using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The ABCD types (categories A to D).
    /// </summary>
    public interface IABCDTypeRepository
    {
        List<KeyValueDTO> ReadAllABCDType();
    }
}
