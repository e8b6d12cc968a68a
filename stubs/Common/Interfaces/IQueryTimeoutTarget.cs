// Stand-in for the maker's shared framework (PrilaDex.Common.Interfaces): where a query that ran
// out of time is reported; the caller of the DAL hands it in.
namespace PrilaDex.Common.Interfaces
{
    public interface IQueryTimeoutTarget
    {
        void ReportTimeout(string message);
    }
}
