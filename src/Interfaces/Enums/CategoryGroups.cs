using System.ComponentModel;

namespace PrilaDex.FK.Api.Interfaces.Enums
{
    /// <summary>
    /// Groups of the EDP categories (the tree's top level, above 2000).
    /// </summary>
    public enum CategoryGroups
    {
        [Description("Deklaracje")]
        Declarations = 2001
    }
}
