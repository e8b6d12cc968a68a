// Stand-in for the maker's shared framework (PrilaDex.Common.Business.Interfaces.Metadata): the
// defaults for new contractors that the bookkeeping module provides.
namespace PrilaDex.Common.Business.Interfaces.Metadata.Repositories
{
    public interface IDefaultContractorParameters
    {
        int? GetCatalogId();

        int? GetKindId();
    }
}
