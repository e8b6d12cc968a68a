namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The parameters of the opening turnovers card index function.
    /// </summary>
    public interface IOpeningTurnoversCardIndexRepository
    {
        object[] GetSqlFunctionParameters();
    }
}
