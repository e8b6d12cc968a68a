using PrilaDex.FK.Api.BusinessLayer.Entities;


namespace PrilaDex.FK.Api.DAL.Repositories.BillingPlanDal.DBO
{
    /// <summary>
    /// Typ sposobu księgowania operacji na koncie dodatkowym
    /// </summary>
    public enum InstallmentAdditionalAccountType
    {
        /// <summary>
        /// Operacja na koncie dodatkowym jest ksiegowana automatycznie
        /// </summary>
        Automatic = 0,
        /// <summary>
        /// Operacja ksiegowana na zadanie(wymuszone podpowiedzią ksiegowania widoczna w panelu boczny w modyfikacji operacji)
        /// </summary>
        OnDemand = 1,
    }
}
