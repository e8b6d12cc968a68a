namespace PrilaDex.FK.Api.BusinessLayer.Enums
{
    /// <summary>
    /// Type of a declaration field (FK.POLADEKL.typ); -1 when the field is not found.
    /// </summary>
    public enum DeclarationFieldType
    {
    }
}
