// Stand-in for the maker's shared framework (PrilaDex.Users.Interfaces.Services): the logged-on
// user as the sign-in service gives it.
using PrilaDex.Users.Interfaces.DTO;

namespace PrilaDex.Users.Interfaces.Services
{
    public interface IUser
    {
        string Login { get; }

        AuthenticationMode Authentication { get; }

        int Id { get; }
    }
}
