// Stand-in for the maker's dimensioning module (PrilaDex.Dimensioning.Services): a dimensioned
// entry of a billing plan: its plan, position division, account and side, and its splits.
using PrilaDex.Dimensioning.Services.Generic;

namespace PrilaDex.Dimensioning.Services
{
    /// <summary>
    /// A dimensioned entry of a billing plan.
    /// </summary>
    public class RmkItem
    {
        public RmkPlanId ParentId { get; set; }

        public RmkItemKind Kind { get; set; }

        public int PositionDivision { get; set; }

        public int Synt { get; set; }

        public int A1 { get; set; }

        public int A2 { get; set; }

        public int A3 { get; set; }

        public int A4 { get; set; }

        public int A5 { get; set; }

        public short Side { get; set; }

        public ItemDivisions Divisions { get; set; }

        /// <summary>
        /// True when the entry has no splits.
        /// </summary>
        public bool IsEmpty()
        {
            return Divisions == null || Divisions.Count == 0;
        }
    }
}
