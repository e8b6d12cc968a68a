// Stand-in for the maker's shared framework (PrilaDex.Users.Interfaces.Services): the host's
// sign-in service that gives the logged-on user.
namespace PrilaDex.Users.Interfaces.Services
{
    public interface ILoginService2
    {
        IUser CurrentUser { get; }
    }
}
