// Stand-in for the maker's shared framework (PrilaDex.Users.Interfaces.Services): the host's
// sign-in service.
using System;

namespace PrilaDex.Users.Interfaces.Services
{
    public interface ILoginService
    {
        event EventHandler UserLoggedOn;

        event EventHandler UserLoggedOff;

        bool IsUserLoggedOn();

        IUser CurrentUser { get; }
    }
}
