// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata): a message of an operation
// result.
namespace PrilaDex.Common.Metadata.API.DTO
{
    public class OperationMessage
    {
        public string Message { get; set; }
    }
}
