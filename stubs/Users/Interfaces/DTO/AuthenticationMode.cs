// Stand-in for the maker's shared framework (PrilaDex.Users.Interfaces.DTO): how a user signs in,
// with the Windows account or with a login and password.
namespace PrilaDex.Users.Interfaces.DTO
{
    public enum AuthenticationMode
    {
        Password,
        Integrated
    }
}
