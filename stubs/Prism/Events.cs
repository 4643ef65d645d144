/*
 * Stand-in for Prism's event aggregator (Prism.Events): one event object per event type, and
 * PubSubEvent that hands each published payload (none for the plain PubSubEvent) to every
 * subscriber at the time.
 */
namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                if (!events.TryGetValue(typeof(TEventType), out var existing))
                    events[typeof(TEventType)] = existing = new TEventType();

                return (TEventType)existing;
            }
        }
    }

    public abstract class EventBase
    {
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> subscribers = new();

        /// <summary>
        /// Prism returns a SubscriptionToken and by default holds the subscriber weakly; this stub
        /// returns nothing and keeps the delegate strongly.
        /// </summary>
        public void Subscribe(Action<TPayload> action)
        {
            lock (subscribers)
                subscribers.Add(action);
        }

        public void Unsubscribe(Action<TPayload> action)
        {
            lock (subscribers)
                subscribers.Remove(action);
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] current;
            lock (subscribers)
                current = subscribers.ToArray();

            foreach (var action in current)
                action(payload);
        }
    }

    public class PubSubEvent : EventBase
    {
        private readonly List<Action> subscribers = new();

        /// <summary>
        /// Likewise no token and a strong reference.
        /// </summary>
        public void Subscribe(Action action)
        {
            lock (subscribers)
                subscribers.Add(action);
        }

        public void Unsubscribe(Action action)
        {
            lock (subscribers)
                subscribers.Remove(action);
        }

        public void Publish()
        {
            Action[] current;
            lock (subscribers)
                current = subscribers.ToArray();

            foreach (var action in current)
                action();
        }
    }
}
