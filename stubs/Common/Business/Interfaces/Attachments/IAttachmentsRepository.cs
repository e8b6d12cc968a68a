// Stand-in for the maker's shared framework (PrilaDex.Common.Business.Interfaces.Attachments): the
// store of attachments, handed in by the caller.
using System.Collections.Generic;
using PrilaDex.Common.Business.Interfaces.Attachments.DTO;

namespace PrilaDex.Common.Business.Interfaces.Attachments
{
    /// <summary>
    /// Keeps attachments (metadata and content) under an owner type and owner id.
    /// </summary>
    public interface IAttachmentsRepository
    {
        IEnumerable<AttachmentMetadata> GetAttachmentsByOwner(string ownerType, int ownerId);

        byte[] GetAttachmentContent(int attachmentId);

        void CreateAttachment(AttachmentMetadata attachment, byte[] content);

        void DeleteAttachment(int attachmentId);
    }
}
