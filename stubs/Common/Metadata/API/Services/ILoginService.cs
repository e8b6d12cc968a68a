// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata.API.Services): the host's
// sign-in service as the metadata API gives it, with the logged-on user.
namespace PrilaDex.Common.Metadata.API.Services
{
    public interface ILoginService
    {
        IUser CurrentUser { get; }
    }
}
