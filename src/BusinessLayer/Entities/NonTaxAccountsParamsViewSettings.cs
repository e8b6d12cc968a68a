namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A user's view settings of the non-tax accounts parameters, kept per year.
    /// </summary>
    public class NonTaxAccountsParamsViewSettings
    {
    }
}
