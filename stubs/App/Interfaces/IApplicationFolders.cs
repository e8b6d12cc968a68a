// Stand-in for the maker's shared framework (PrilaDex.App.Interfaces): the folders of the running
// program; the host hands it in.
namespace PrilaDex.App.Interfaces
{
    public interface IApplicationFolders
    {
        string ApplicationExeFolder { get; }
    }
}
