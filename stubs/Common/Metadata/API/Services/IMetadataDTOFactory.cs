// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata.API.Services): builds a
// metadata DTO (a window's parameters) from the data that a card index filter manager keeps.
namespace PrilaDex.Common.Metadata.API.Services
{
    public interface IMetadataDTOFactory
    {
        T CreateFromData<T>(object data);
    }
}
