namespace PrilaDex.FK.Api.Interfaces.Factories
{
    /// <summary>
    /// Gives an instance of T; the caller of the DAL hands it in (for example the mapper).
    /// </summary>
    public interface IFactory<T>
    {
        T Get();
    }
}
