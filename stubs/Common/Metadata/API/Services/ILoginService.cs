// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata.API.Services): the sign-in
// service of the session, handed in by the caller.
namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>
    /// Tells who is logged on.
    /// </summary>
    public interface ILoginService
    {
        IUser CurrentUser { get; }
    }
}
