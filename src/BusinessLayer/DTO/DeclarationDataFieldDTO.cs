namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// A field of a filled-in declaration as the procedures ReadDeclarationFields and
    /// GetDeclarationDataFieldsInPeriod return it.
    /// </summary>
    public class DeclarationDataFieldDTO
    {
    }
}
