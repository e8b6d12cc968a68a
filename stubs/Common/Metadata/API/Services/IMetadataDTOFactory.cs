// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata.API.Services): creates a
// metadata DTO by its metadata name; the caller of the DAL hands it in.
namespace PrilaDex.Common.Metadata.API.Services
{
    public interface IMetadataDTOFactory
    {
        T Create<T>(string name);

        T CreateFromData<T>(object data);
    }
}
