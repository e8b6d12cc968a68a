namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// An EDP entry of a category that qualifies for use in a declaration, as the procedure
    /// fk_Declaration_GetEDPEntriesByCategory returns it.
    /// </summary>
    public class EDPEntryForDeclaration
    {
    }
}
