// Stand-in for the program's cloud interfaces (Lorvomex.Business.Cloud.Interfaces.Enums): the
// modules that have downloaded a KSeF invoice, one bit each.
using System;

namespace Lorvomex.Business.Cloud.Interfaces.Enums
{
    [Flags]
    public enum KSeFDownloadProgress
    {
        FK = 1
    }
}
