namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A row of [FK].[GetAccountsPlanBranches]: an account of the chart of accounts with its
    /// branches in the balance and profit and loss arrangements; the function's columns fill it.
    /// </summary>
    public class AccountWithArrangementsDTO
    {
    }
}
