// Stand-in for the maker's shared framework (PrilaDex.Common.Business.Interfaces.Settings.Enums):
// the services that provide a taxpayer's data.
namespace PrilaDex.Common.Business.Interfaces.Settings.Enums
{
    /// <summary>
    /// Service that provides a taxpayer's data.
    /// </summary>
    public enum TaxPayerDataProviderServiceType
    {
        MIN_FIN_SERVICES_JSON = 1,
        KSEF = 2
    }
}
