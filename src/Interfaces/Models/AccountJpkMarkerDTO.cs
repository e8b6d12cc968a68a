using PrilaDex.FK.Api.Interfaces.Enums;

namespace PrilaDex.FK.Api.Interfaces.Models
{
    /// <summary>
    /// A JPK_KR_PD account marker: its shortcut and description, for a kind of unit.
    /// </summary>
    public class AccountJpkMarkerDTO
    {
        public AccountJpkMarkerDTO(string shortcut, string description, JPK_KR_PD_UnitType? unitType)
        {
            Shortcut = shortcut;
            Description = description;
            UnitType = unitType;
        }

        public string Shortcut { get; }
        public string Description { get; }
        public JPK_KR_PD_UnitType? UnitType { get; }
    }
}
