/*
 * Decorate-phase injector strategy that validates query string parameters declared by
 * QueryStringAttribute on a component's implementation type. A missing required parameter, or a
 * value that does not convert to DataType, throws QueryStringGuardException. A parameter with an
 * EventReference is raised on the IEventBroker with its value in EventArgs<T>. The component is
 * then passed to the next strategy. TearDown returns the component unchanged. The locator comes
 * through SetLocator and must be present before any attribute raises an event.
 */
using System;
using System.Reflection;
using System.Web;
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.Web
{
    public class QueryStringInjector : IDependencyInjectorStrategy, IComponentConfigurationConsumer, IComponentLocatorConsumer
    {
        /// <summary>
        /// Set only by SetLocator and read only when an attribute has an EventReference.
        /// </summary>
        private IComponentLocator _locator;

        /// <summary>
        /// These delegate types exist to take the MethodInfo of a specific QueryStringGuard
        /// overload. The signature picks TryCast or Cast among the overloads that share a name.
        /// </summary>
        delegate bool TryCast<TType>(string name, out TType result);

        delegate TType Cast<TType>(string name);

        object IDependencyInjectorStrategy.SetUp(object component, Type implementationType, Type contractType, Func<object, object> next)
        {
            var attributes = Attribute.GetCustomAttributes(implementationType, typeof(QueryStringAttribute));

            foreach (QueryStringAttribute attribute in attributes)
            {
                var value = HttpContext.Current.Request.QueryString[attribute.Name];

                // Required defaults to true in the attribute's constructor, so only attributes
                // that set it to false tolerate an absent parameter.
                if (value == null)
                {
                    if (attribute.Required)
                        throw new QueryStringGuardException(string.Format("Query string parameter '{0}' is required.", attribute.Name));
                }
                else if (attribute.DataType != null)
                {
                    // The closed TryCast<T> for DataType is built from the generic definition and
                    // invoked with an empty out slot. Only its bool result is used here. With
                    // DataType int and value "abc", it returns false and the exception below is
                    // thrown.
                    MethodInfo tryCastMethod = ((TryCast<object>)QueryStringGuard.TryCast<object>).Method.GetGenericMethodDefinition().MakeGenericMethod(attribute.DataType);
                    var tryCastResult = (bool)tryCastMethod.Invoke(null, new object[] { attribute.Name, null });

                    if (!tryCastResult)
                        throw new QueryStringGuardException(string.Format("Query string parameter '{0}' is of wrong type '{1}' as its value is '{2}'.", attribute.Name, attribute.DataType, value));
                }

                if (attribute.EventReference != null)
                {
                    var eventBroker = _locator.Get<IEventBroker>();

                    if (attribute.DataType != null)
                    {
                        // EventArgs<T> is created through its parameterless constructor, and Data
                        // is set by reflection. For ?id=5 with DataType int, the event carries
                        // Data 5.
                        Type eventArgsWrapper = typeof(EventArgs<>).MakeGenericType(attribute.DataType);
                        var eventArgs = (System.EventArgs)Activator.CreateInstance(eventArgsWrapper);

                        // Cast<T> reads the query string again and converts it a second time to
                        // obtain the typed value.
                        MethodInfo castMethod = ((Cast<object>)QueryStringGuard.Cast<object>).Method.GetGenericMethodDefinition().MakeGenericMethod(attribute.DataType);
                        eventArgsWrapper.GetProperty("Data").SetValue(eventArgs, castMethod.Invoke(null, new object[] { attribute.Name }), null);

                        eventBroker.Raise(attribute.EventReference, component, eventArgs);
                    }
                    else
                    {
                        // Without a DataType, subscribers receive the raw string from the query
                        // string.
                        eventBroker.Raise(attribute.EventReference, component, new ComponentModel.EventArgs<string>()
                        {
                            Data = HttpContext.Current.Request.QueryString[attribute.Name]
                        });
                    }
                }
            }

            // The next strategy is reached only after every attribute has passed; any thrown
            // exception stops the chain.
            return next(component);
        }

        object IDependencyInjectorStrategy.TearDown(object component, Type type)
        {
            return component;
        }

        DependencyInjectorBehavior IDependencyInjectorStrategy.Behavior
        {
            // Runs in the decorator chain with the other strategies that inject members and raise
            // events.
            get { return DependencyInjectorBehavior.Decorate; }
        }

        /// <summary>
        /// The configuration is not used by this strategy.
        /// </summary>
        void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration)
        {
        }

        void IComponentLocatorConsumer.SetLocator(IComponentLocator locator)
        {
            _locator = locator;
        }
    }
}
