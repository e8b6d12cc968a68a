namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Markers of an account as the accounting model export reads them from the database; the
    /// columns of the export procedure or function fill it.
    /// </summary>
    public class AccountingModelAccountMarkersDTO
    {
    }
}
