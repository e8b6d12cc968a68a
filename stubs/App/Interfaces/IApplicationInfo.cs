// Stand-in for the maker's shared framework (PrilaDex.App.Interfaces): facts of the running
// program; the host hands it in.
namespace PrilaDex.App.Interfaces
{
    public interface IApplicationInfo
    {
        string ModuleCode { get; }
    }
}
