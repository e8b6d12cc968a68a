namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Banking operation as [FK].[fk_GetBankingOperations] returns it (its columns map by name onto
    /// properties).
    /// </summary>
    public class BankingOperation
    {
    }
}
