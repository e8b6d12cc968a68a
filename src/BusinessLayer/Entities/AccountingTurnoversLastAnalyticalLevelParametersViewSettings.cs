namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A user's view settings of the turnovers on the last analytical level parameters, kept as XML.
    /// </summary>
    public class AccountingTurnoversLastAnalyticalLevelParametersViewSettings
    {
    }
}
