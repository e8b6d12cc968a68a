// Stand-in for the program's cloud interfaces (Lorvomex.Business.Cloud.Interfaces.DTO): the local
// flags of a row of the KSeF card index.
using System;

namespace Lorvomex.Business.Cloud.Interfaces.DTO
{
    [Flags]
    public enum KSeFCardIndexDTOLocalFlags
    {
        None = 0,
        ToDelete = 1
    }
}
