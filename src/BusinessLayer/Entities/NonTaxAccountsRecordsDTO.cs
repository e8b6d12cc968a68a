namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A row of [FK].[fk_NonTaxAccountsReportWithRecords]: a record on a non-tax account; the
    /// procedure's columns fill it.
    /// </summary>
    public class NonTaxAccountsRecordsDTO
    {
    }
}
