namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Refreshes the document types available to the program's session in the database.
    /// </summary>
    public interface ISessionAvailableDokTypesRepository
    {
        void Update();
    }
}
