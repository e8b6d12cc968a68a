// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata): a typed field of a metadata
// DTO, read and written through Value.
namespace PrilaDex.Common.Metadata.API.DTO
{
    public class MetadataField<T>
    {
        public T Value { get; set; }
    }
}
