// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata): the result of an operation
// on a metadata DTO, with its messages.
using System.Collections.Generic;

namespace PrilaDex.Common.Metadata.API.DTO
{
    public class OperationResult
    {
        public bool IsError { get; set; }
        public List<OperationMessage> Messages { get; } = new List<OperationMessage>();
    }
}
