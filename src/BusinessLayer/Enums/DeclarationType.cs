/*
 * Declaration types, each with its display name in a System.ComponentModel Description attribute;
 * Undefined (-1) and None (0) are distinct values.
 */
using System.ComponentModel;

namespace PrilaDex.FK.Api.BusinessLayer.Enums
{
    /// <summary>
    /// Type of declaration (FK.DEKL.typDekl). Types up to 100 are main types.
    /// </summary>
    public enum DeclarationType
    {
        [Description("Nieokreślona")]
        Undefined = -1,
        [Description("Brak")]
        None = 0,
        /// <summary>
        /// Each CLM value is 100 plus the number in its description, e.g. CLM-38 is 138.
        /// </summary>
        [Description("CLM-38")]
        CLMDeclaration38 = 138,
        [Description("CLM-39")]
        CLMDeclaration39 = 139,
        [Description("CLM-40")]
        CLMDeclaration40 = 140,
        [Description("CLM-41")]
        CLMDeclaration41 = 141,
        [Description("CLM-42")]
        CLMDeclaration42 = 142
    }
}
