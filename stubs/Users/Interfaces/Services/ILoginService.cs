// Stand-in for the maker's shared framework (PrilaDex.Users.Interfaces.Services): the host's
// sign-in service, which tells when a user logs on.
using System;

namespace PrilaDex.Users.Interfaces.Services
{
    public interface ILoginService
    {
        event EventHandler UserLoggedOn;
    }
}
