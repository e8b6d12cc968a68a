// Stand-in for Prism (Prism.Events, not served here): an event with a payload that is handed to
// each subscriber when it is published.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            subscribers.Add(action);
        }

        public void Publish(TPayload payload)
        {
            foreach (var subscriber in subscribers.ToArray())
            {
                subscriber(payload);
            }
        }
    }
}
