// Stand-in for Prism (Prism.Events, not served here): the event aggregator that the caller hands in.
namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
