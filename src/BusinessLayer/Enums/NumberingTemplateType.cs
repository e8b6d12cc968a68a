namespace PrilaDex.FK.Api.BusinessLayer.Enums
{
    /// <summary>
    /// Numbering template type of a document type (period over which its numbers run), as the
    /// dictionary stores it.
    /// </summary>
    public enum NumberingTemplateType
    {

    }
}
