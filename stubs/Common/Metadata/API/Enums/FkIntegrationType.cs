// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata.API.Enums): the way the
// bookkeeping module is joined to the shared data.
namespace PrilaDex.Common.Metadata.API.Enums
{
    public enum FkIntegrationType
    {
        Api
    }
}
