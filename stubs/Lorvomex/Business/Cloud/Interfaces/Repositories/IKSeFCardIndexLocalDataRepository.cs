// Stand-in for the program's cloud interfaces (Lorvomex.Business.Cloud.Interfaces.Repositories):
// the local data (booking templates, registration numbers) of the rows of the KSeF card index.
using System;
using System.Collections.Generic;
using System.Threading;
using Lorvomex.Business.Cloud.Interfaces.DTO;

namespace Lorvomex.Business.Cloud.Interfaces.Repositories
{
    public interface IKSeFCardIndexLocalDataRepository
    {
        bool ApplyLocalData(IEnumerable<KSeFCardIndexDTO> dtos, CancellationToken cancellationToken);

        bool RefreshRegistrationNumbers(IEnumerable<KSeFCardIndexDTO> dtos);

        IEnumerable<Guid> UpdateLocalData(IEnumerable<KSeFCardIndexDTO> dtos);
    }
}
