// Stand-in for the maker's shared framework (PrilaDex.Users.Interfaces.Services): the logged-on
// user as the sign-in service gives it.
namespace PrilaDex.Users.Interfaces.Services
{
    public interface IUser
    {
        int Id { get; }
    }
}
