// Stand-in for the maker's shared framework (PrilaDex.Common.Business.Interfaces.Settings.Enums):
// the services that check a taxpayer's status.
using System;

namespace PrilaDex.Common.Business.Interfaces.Settings.Enums
{
    /// <summary>
    /// Services that check a taxpayer's status; several may be used together.
    /// </summary>
    [Flags]
    public enum TaxPayerCheckStatusServiceType
    {
        MIN_FIN_SERVICES_SOAP = 1,
        MIN_FIN_SERVICES_JSON = 2,
        MEZ = 4
    }
}
