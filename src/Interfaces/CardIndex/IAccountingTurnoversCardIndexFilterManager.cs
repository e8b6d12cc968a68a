using PrilaDex.App.Interfaces;

namespace PrilaDex.FK.Api.Interfaces.CardIndex
{
    /// <summary>
    /// Keeps the parameters of each turnovers card index window.
    /// </summary>
    public interface IAccountingTurnoversCardIndexFilterManager
    {
        object GetParametersFor(IUniqueElement owner);
    }
}
