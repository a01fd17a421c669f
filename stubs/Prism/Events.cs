// Stand-in for Prism's event aggregator (Prism.Events): one event object per type, delivering to every subscriber.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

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
        // As in Prism, a subscriber's target is held weakly unless kept alive, so the subscription ends
        // with it; a delegate with no target is held as it is.
        private readonly List<Func<Delegate>> _subscribers = new List<Func<Delegate>>();

        protected void Add(Delegate d, bool keepSubscriberReferenceAlive)
        {
            lock (_subscribers) _subscribers.Add(keepSubscriberReferenceAlive || d.Target == null ? () => d : Weak(new WeakReference(d.Target), d.Method, d.GetType()));
        }
        static Func<Delegate> Weak(WeakReference target, MethodInfo method, Type type) => () => target.Target is object t ? Delegate.CreateDelegate(type, t, method) : null;
        protected void Remove(Delegate d) { lock (_subscribers) _subscribers.RemoveAll(s => d.Equals(s())); }
        protected Delegate[] Subscribers()
        {
            lock (_subscribers)
            {
                _subscribers.RemoveAll(s => s() == null);
                return _subscribers.Select(s => s()).Where(d => d != null).ToArray();
            }
        }
    }

    public class PubSubEvent : EventBase
    {
        /// <summary>
        /// Subscribe returns nothing here and takes no thread option or filter, so Publish always
        /// calls subscribers on the publishing thread. Prism's returns a SubscriptionToken and can
        /// deliver on the UI thread or a background thread.
        /// </summary>
        public void Subscribe(Action action, bool keepSubscriberReferenceAlive = false) => Add(action, keepSubscriberReferenceAlive);
        public void Unsubscribe(Action action) => Remove(action);
        public void Publish() { foreach (Action a in Subscribers()) a(); }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public void Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive = false) => Add(action, keepSubscriberReferenceAlive);
        public void Unsubscribe(Action<TPayload> action) => Remove(action);
        public void Publish(TPayload payload) { foreach (Action<TPayload> a in Subscribers()) a(payload); }
    }
}
