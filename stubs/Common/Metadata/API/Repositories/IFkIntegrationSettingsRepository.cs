// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata.API.Repositories): the
// integration settings that the bookkeeping module provides.
using PrilaDex.Common.Metadata.API.Enums;

namespace PrilaDex.Common.Metadata.API.Repositories
{
    public interface IFkIntegrationSettingsRepository
    {
        FkIntegrationType GetIntegrationType();

        bool IsAutoSynchronization();
    }
}
