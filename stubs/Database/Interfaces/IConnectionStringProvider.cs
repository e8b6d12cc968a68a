// Stand-in for the maker's shared framework (PrilaDex.Database.Interfaces): gives the connection
// string of the company database; the caller of the DAL hands it in.
namespace PrilaDex.Database.Interfaces
{
    public interface IConnectionStringProvider
    {
        string ConnectionString { get; }
    }
}
