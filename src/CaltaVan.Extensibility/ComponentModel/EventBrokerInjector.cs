/*
 * Dependency injector strategy that wires components into the event broker when they are set up.
 * SetUp reflects over the implementation type. It registers each method marked with EventAttribute
 * as a subscriber and each marked event as a publisher, using the attribute's event reference,
 * then passes the component on to next. The broker is fetched from the locator on every call, so
 * SetLocator must run before SetUp or TearDown.
 */
using System;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using System.Reflection;
using System.Web;

namespace CaltaVan.Extensibility.ComponentModel
{
    public sealed class EventBrokerInjector : IDependencyInjectorStrategy, IComponentConfigurationConsumer, IComponentLocatorConsumer
    {
        private IComponentConfiguration _configuration;
        private IComponentLocator _locator;

        object IDependencyInjectorStrategy.SetUp(object component, Type implementationType, Type contractType, Func<object, object> next)
        {
            // Scans instance methods, public and non-public. IsDefined is called with inherit set
            // to true, so an attribute inherited from an overridden member also counts.
            foreach (var method in implementationType.GetMethods(
                BindingFlags.Instance | BindingFlags.Public |
                BindingFlags.NonPublic | BindingFlags.FlattenHierarchy))
            {
                if (Attribute.IsDefined(method, typeof(EventAttribute), true))
                {
                    var attribute = (EventAttribute)Attribute.GetCustomAttribute(
                        method, typeof(EventAttribute), true);
                    // Subscribers are registered before publishers. The broker completes the
                    // wiring in either order, including between a component's own members.
                    _locator.Get<IEventBroker>().Subscribe(attribute.EventReference, component, method);
                }
            }
            foreach (var evt in implementationType.GetEvents(
                BindingFlags.Instance | BindingFlags.Public |
                BindingFlags.NonPublic | BindingFlags.FlattenHierarchy))
            {
                if (Attribute.IsDefined(evt, typeof(EventAttribute), true))
                {
                    var attribute = (EventAttribute)Attribute.GetCustomAttribute(evt, typeof(EventAttribute), true);
                    _locator.Get<IEventBroker>().Publish(attribute.EventReference, component, evt);
                }
            }
            // Returns whatever the rest of the strategy chain produces for the component.
            return next(component);
        }

        /// <summary>
        /// Outside a request the broker is shared by the process, so the component's subscriptions
        /// and publications are removed from it at teardown. Inside a request the broker ends with
        /// the request, and a page torn down at Unload still receives its own Unload event.
        /// </summary>
        object IDependencyInjectorStrategy.TearDown(object component, Type type)
        {
            if (HttpContext.Current == null)
            {
                _locator.Get<IEventBroker>().Remove(component);
            }
            return component;
        }

        DependencyInjectorBehavior IDependencyInjectorStrategy.Behavior
        {
            get { return DependencyInjectorBehavior.Decorate; }
        }

        void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration)
        {
            _configuration = configuration;
        }

        void IComponentLocatorConsumer.SetLocator(IComponentLocator locator)
        {
            _locator = locator;
        }
    }
}
