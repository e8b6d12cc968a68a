// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata.API.Services): the
// logged-on user as the metadata API's sign-in service gives it.
namespace PrilaDex.Common.Metadata.API.Services
{
    public interface IUser
    {
        int Id { get; }
    }
}
