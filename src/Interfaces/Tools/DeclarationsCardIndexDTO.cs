namespace PrilaDex.FK.Api.Interfaces.Tools
{
    /// <summary>
    /// A row of the declarations card index.
    /// </summary>
    public class DeclarationsCardIndexDTO
    {
    }
}
