// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata.API.Repositories): the
// metadata parameters that the bookkeeping module provides.
namespace PrilaDex.Common.Metadata.API.Repositories
{
    public interface IParametersRepository
    {
        int MaxContractorShortcutLength();
    }
}
