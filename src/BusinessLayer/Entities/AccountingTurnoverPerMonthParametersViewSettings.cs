namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A user's view settings of the turnovers per month parameters, kept as XML.
    /// </summary>
    public class AccountingTurnoverPerMonthParametersViewSettings
    {
    }
}
