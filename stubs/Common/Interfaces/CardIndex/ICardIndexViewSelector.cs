// Stand-in for the maker's shared framework (PrilaDex.Common.Interfaces.CardIndex): the host's
// selector of card index views, handed to the telemetry repository.
namespace PrilaDex.Common.Interfaces.CardIndex
{
    public interface ICardIndexViewSelector
    {
    }
}
