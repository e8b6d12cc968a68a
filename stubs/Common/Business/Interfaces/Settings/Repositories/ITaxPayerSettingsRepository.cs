// Stand-in for the maker's shared framework (PrilaDex.Common.Business.Interfaces.Settings.Repositories):
// the taxpayer settings contract that the DAL implements.
using PrilaDex.Common.Business.Interfaces.Settings.Enums;

namespace PrilaDex.Common.Business.Interfaces.Settings.Repositories
{
    /// <summary>
    /// The services used to check taxpayers and to fetch their data.
    /// </summary>
    public interface ITaxPayerSettingsRepository
    {
        TaxPayerCheckStatusServiceType TaxPayerCheckStatusServices { get; }

        TaxPayerDataProviderServiceType TaxPayerDataProviderServices { get; }
    }
}
