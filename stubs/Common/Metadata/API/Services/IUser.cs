// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata.API.Services): the user
// that the sign-in service reports.
namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>
    /// The logged-on user.
    /// </summary>
    public interface IUser
    {
        int Id { get; }
    }
}
