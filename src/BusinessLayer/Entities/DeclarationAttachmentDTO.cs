using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A declaration attached to another one: its id, type and form version.
    /// </summary>
    public class DeclarationAttachmentDTO
    {
        public int DeclarationId { get; set; }
        public DeclarationType DeclarationType { get; set; }
        public string DeclarationVersion { get; set; }
    }
}
