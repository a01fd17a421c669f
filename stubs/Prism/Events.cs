// Stand-in for Prism's event aggregator (Prism.Events): one event object per type, delivering to every subscriber.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEvent GetEvent<TEvent>() where TEvent : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEvent), out var e))
                    _events[typeof(TEvent)] = e = new TEvent();
                return (TEvent)e;
            }
        }
    }

    public abstract class EventBase
    {
        private readonly List<Delegate> _subscribers = new List<Delegate>();

        protected void Add(Delegate d) { lock (_subscribers) _subscribers.Add(d); }
        protected void Remove(Delegate d) { lock (_subscribers) _subscribers.Remove(d); }
        protected Delegate[] Subscribers() { lock (_subscribers) return _subscribers.ToArray(); }
    }

    public class PubSubEvent : EventBase
    {
        public void Subscribe(Action action) => Add(action);
        public void Unsubscribe(Action action) => Remove(action);
        public void Publish() { foreach (Action a in Subscribers()) a(); }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public void Subscribe(Action<TPayload> action) => Add(action);
        public void Unsubscribe(Action<TPayload> action) => Remove(action);
        public void Publish(TPayload payload) { foreach (Action<TPayload> a in Subscribers()) a(payload); }
    }
}
