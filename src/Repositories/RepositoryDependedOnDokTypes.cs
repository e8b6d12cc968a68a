/*
 * Base class that lets derived repositories refresh session data through the injected
 * ISessionAvailableDokTypesRepository by calling the protected UpdateSessionData.
 */
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class RepositoryDependedOnDokTypes
    {
        private readonly ISessionAvailableDokTypesRepository dokRepo;

        public RepositoryDependedOnDokTypes(ISessionAvailableDokTypesRepository dokRepo)
        {
            this.dokRepo = dokRepo;
        }

        protected void UpdateSessionData()
        {
            dokRepo.Update();
        }
    }
}
