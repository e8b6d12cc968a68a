/*
 * Supplies contractor defaults with neither a catalog nor a kind: both getters always return null.
 */
using PrilaDex.Common.Business.Interfaces.Metadata.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class FkDefaultContractorParameters : IDefaultContractorParameters
    {
        public int? GetCatalogId()
        {
            return null;
        }

        public int? GetKindId()
        {
            return null;
        }
    }
}
