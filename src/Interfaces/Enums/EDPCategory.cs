using System.ComponentModel;

namespace PrilaDex.FK.Api.Interfaces.Enums
{
    /// <summary>
    /// Category of an EDP entry (FK.TABEXC.kategoria). A declaration type T is kept as 1000 + T,
    /// category groups above 2000.
    /// </summary>
    public enum EDPCategory
    {
        [Description("Deklaracja")]
        Declaration = 1000
    }
}
