/*
 * Connects published events to subscriber methods that share an equal event reference. Components
 * may register in any order. Subscribe and Publish each store a new entry and at once attach
 * handlers between that entry and every stored counterpart whose reference is equal. Whichever
 * side registers second therefore completes the wiring. Raise bypasses the events and calls
 * matching subscriber methods directly. Remove undoes a component's wiring on both sides and drops
 * its entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using System.Reflection;

namespace CaltaVan.Extensibility.ComponentModel
{
    internal sealed class EventBroker : IEventBroker
    {
        /// <summary>
        /// All registered subscribers and publishers. References are matched with Equals, so any
        /// object with value equality can act as an event reference.
        /// </summary>
        private IList<EventSubscriber> _subscribers = new List<EventSubscriber>();
        private IList<EventPublisher> _publishers = new List<EventPublisher>();

        internal EventBroker() {}

        /// <summary>
        /// Invokes every subscriber whose reference equals eventReference. If none match, nothing
        /// happens.
        /// </summary>
        void IEventBroker.Raise(object eventReference, object sender, EventArgs args)
        {
            if (eventReference == null)
            {
                throw new ArgumentNullException();
            }

            // Iterates over a snapshot, so a handler that subscribes or removes components while
            // it runs does not break the loop.
            foreach (var subscriber in _subscribers.ToArray())
            {
                if (eventReference.Equals(subscriber.EventReference))
                {
                    subscriber.Invoke(sender, args);
                }
            }
        }

        /// <summary>
        /// Attaches the new subscriber to every existing publisher of an equal reference.
        /// Publishers that arrive later are attached in Publish.
        /// </summary>
        void IEventBroker.Subscribe(object eventReference, object component, MethodInfo method)
        {
            var subscriber = new EventSubscriber(eventReference, component, method);
            _subscribers.Add(subscriber);

            foreach (var publisher in _publishers)
            {
                if (publisher.EventReference.Equals(subscriber.EventReference))
                {
                    publisher.Subscribe(subscriber);
                }
            }
        }

        /// <summary>
        /// Mirror of Subscribe. The new publisher picks up every subscriber that is already stored.
        /// </summary>
        void IEventBroker.Publish(object eventReference, object component, EventInfo evt)
        {
            var publisher = new EventPublisher(eventReference, component, evt);
            _publishers.Add(publisher);

            foreach (var subscriber in _subscribers)
            {
                if (publisher.EventReference.Equals(subscriber.EventReference))
                {
                    publisher.Subscribe(subscriber);
                }
            }
        }

        /// <summary>
        /// Detaches the component's handlers from the publishers' events and the subscribers'
        /// handlers from the component's events, then forgets both.
        /// </summary>
        void IEventBroker.Remove(object component)
        {
            // The snapshot is needed because subscribers are removed from the list inside the
            // loop. Each removed subscriber is detached from every publisher of its reference.
            foreach (var subscriber in _subscribers.Where(s => s.Component == component).ToArray())
            {
                _subscribers.Remove(subscriber);
                foreach (var publisher in _publishers.Where(p => p.EventReference.Equals(subscriber.EventReference)))
                {
                    publisher.Unsubscribe(subscriber);
                }
            }

            // Once the component's own subscribers are gone, each remaining subscriber is detached
            // from the component's events before its publishers are dropped.
            foreach (var publisher in _publishers.Where(p => p.Component == component).ToArray())
            {
                _publishers.Remove(publisher);
                foreach (var subscriber in _subscribers.Where(s => publisher.EventReference.Equals(s.EventReference)))
                {
                    publisher.Unsubscribe(subscriber);
                }
            }
        }

        private static object Key = new object();

        private sealed class EventSubscriber
        {
            private object _eventReference;
            private object _component;
            private MethodInfo _method;

            public EventSubscriber(object eventReference, object component, MethodInfo method)
            {
                if (eventReference == null)
                {
                    throw new ArgumentNullException("eventReference");
                }

                // Only instance methods are accepted, because CreateDelegate binds the method to
                // the component as its target.
                if (method.IsStatic)
                {
                    throw new Exception("Static methods not allowed when event brokering.");
                }

                _eventReference = eventReference;
                _component = component;
                _method = method;
            }

            /// <summary>
            /// Calls the method with (sender, args), so subscriber methods take exactly those two
            /// parameters. Raise uses this path rather than a delegate.
            /// </summary>
            public void Invoke(object sender, EventArgs args)
            {
                _method.Invoke(_component, new object[] { sender, args });
            }

            public object EventReference { get { return _eventReference; } set { _eventReference = value; } }

            public object Component { get { return _component; } }

            /// <summary>
            /// Builds a delegate of the event's handler type. This throws when the method's
            /// signature does not fit that type.
            /// </summary>
            internal Delegate CreateDelegate(Type eventType)
            {
                return Delegate.CreateDelegate(eventType, _component, _method);
            }
        }

        private sealed class EventPublisher
        {
            private object _eventReference;
            private object _component;
            private EventInfo _evt;

            public EventPublisher(object eventReference, object component, EventInfo evt)
            {
                if (eventReference == null)
                {
                    throw new ArgumentNullException("eventReference");
                }

                _eventReference = eventReference;
                _component = component;
                _evt = evt;
            }

            public void Subscribe(EventSubscriber subscriber)
            {
                // Each call adds one handler, so subscribing the same pair twice attaches it
                // twice.
                var del = subscriber.CreateDelegate(_evt.EventHandlerType);
                _evt.AddEventHandler(_component, del);
            }

            /// <summary>
            /// Detaches a handler equal to the one Subscribe attached.
            /// </summary>
            public void Unsubscribe(EventSubscriber subscriber)
            {
                // A freshly created delegate over the same target and method compares equal to the
                // attached one, which is what lets the removal find it.
                _evt.RemoveEventHandler(_component, subscriber.CreateDelegate(_evt.EventHandlerType));
            }

            public object Component { get { return _component; } }

            public object EventReference { get { return _eventReference; } set { _eventReference = value; } }
        }
    }
}
