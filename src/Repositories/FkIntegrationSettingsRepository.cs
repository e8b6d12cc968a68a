/*
 * Fixed integration settings that report the API integration type and keep automatic
 * synchronization switched off.
 */
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class FkIntegrationSettingsRepository : IFkIntegrationSettingsRepository
    {
        public FkIntegrationType GetIntegrationType()
        {
            return FkIntegrationType.Api;
        }

        public bool IsAutoSynchronization()
        {
            return false;
        }
    }
}
