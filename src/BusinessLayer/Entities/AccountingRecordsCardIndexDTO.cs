namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Row of the accounting records card index (FK.AccountingRecordsCardIndexView).
    /// </summary>
    public class AccountingRecordsCardIndexDTO
    {
    }
}
