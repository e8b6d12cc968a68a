// Stand-in for the maker's shared framework (PrilaDex.App.Interfaces): an element of the host's
// windows (a card index) that is known by a unique id.
namespace PrilaDex.App.Interfaces
{
    public interface IUniqueElement
    {
        string UniqueId { get; }
    }
}
