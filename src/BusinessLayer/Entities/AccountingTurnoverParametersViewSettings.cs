namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A user's view settings of the turnovers card index parameters, kept as XML.
    /// </summary>
    public class AccountingTurnoverParametersViewSettings
    {
    }
}
