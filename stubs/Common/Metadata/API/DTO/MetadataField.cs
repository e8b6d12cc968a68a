// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata.API): a field of a metadata
// DTO (a window's parameter), which holds its value.
namespace PrilaDex.Common.Metadata.API.DTO
{
    public class MetadataField<T>
    {
        public T Value { get; set; }
    }
}
