// Stand-in for the maker's shared framework (PrilaDex.Common.Business.Interfaces.Attachments.DTO):
// the metadata of an attachment.
using System;

namespace PrilaDex.Common.Business.Interfaces.Attachments.DTO
{
    /// <summary>
    /// Name, owner and creation data of an attachment.
    /// </summary>
    public class AttachmentMetadata
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string OwnerType { get; set; }
        public int OwnerId { get; set; }
        public int CreatedByUserId { get; set; }
        public DateTime CreatedDateTime { get; set; }
    }
}
