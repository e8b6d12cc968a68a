// Stand-in for Prism (Prism.Events, not served here): the base of the aggregator's events.
namespace Prism.Events
{
    public abstract class EventBase
    {
    }
}
