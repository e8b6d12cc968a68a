// Stand-in for the maker's shared framework (PrilaDex.Common.Interfaces): where a repository
// reports that a query ran past the command timeout (the host shows the message).
namespace PrilaDex.Common.Interfaces
{
    public interface IQueryTimeoutTarget
    {
        void ReportTimeout(string message);
    }
}
