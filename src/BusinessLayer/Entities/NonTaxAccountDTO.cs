namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A row of [FK].[fk_NonTaxAccountsBalances]: a non-tax account with its balances; the
    /// procedure's columns fill it.
    /// </summary>
    public class NonTaxAccountDTO
    {
    }
}
