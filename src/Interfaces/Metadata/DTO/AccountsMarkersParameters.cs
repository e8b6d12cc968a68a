using PrilaDex.Common.Metadata.API.DTO;

namespace PrilaDex.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Parameters of the account markers tree: the ';'-separated account masks and whether only
    /// the positions with markers are shown.
    /// </summary>
    public class AccountsMarkersParameters
    {
        public MetadataField<string> Account { get; } = new MetadataField<string>();
        public MetadataField<bool> ShowOnlyAssignedPositions { get; } = new MetadataField<bool>();
    }
}
