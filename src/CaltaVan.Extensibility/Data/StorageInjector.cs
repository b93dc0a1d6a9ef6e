/*
 * Dependency-injection strategy that fills a component's fields and properties marked with
 * StorageAttribute from the storage service. SetUp scans the implementation type's instance
 * members, fetches a storage object of each marked member's type, assigns it, and then hands the
 * component to the next step in the chain. When the attribute names an event dependency, a setter
 * is subscribed to that event through the event broker, so the member is fetched again each time
 * the event fires. TearDown returns the component unchanged and removes no subscriptions.
 */
using System;
using System.Reflection;

using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using CaltaVan.Extensibility.Data.Contracts;

namespace CaltaVan.Extensibility.Data
{
    /// <summary>
    /// Injectes data access to component
    /// </summary>
    public sealed class StorageInjector : IDependencyInjectorStrategy, IComponentConfigurationConsumer, IComponentLocatorConsumer
    {
        /// <summary>
        /// This delegate type is used only to obtain the MethodInfo of IStorage.Get from a typed
        /// method group.
        /// </summary>
        private delegate TType Getter<TType>();

        private interface ISetter
        {
            void Set();
        }

        private sealed class FieldSetter : ISetter
        {
            private object _component;

            private FieldInfo _field;

            private IStorage _storage;

            public FieldSetter(IStorage storage, object component, FieldInfo field)
            {
                _storage = storage;
                _component = component;
                _field = field;
            }

            public void Set()
            {
                // The delegate bound to Get<object> yields its MethodInfo, and closing the generic
                // definition over the field's type turns it into Get of that type; a field of type
                // IOrderRepository, for example, leads to a call of Get<IOrderRepository>. This
                // lookup is repeated on every Set.
                MethodInfo method = new Getter<object>(_storage.Get<object>).Method.GetGenericMethodDefinition().MakeGenericMethod(_field.FieldType);

                try
                {
                    // Any failure, including the TargetInvocationException that reflection wraps
                    // around errors from Get, is rethrown as a StorageException naming the
                    // component type and the field.
                    _field.SetValue(_component, method.Invoke(_storage, null));
                }
                catch (Exception e)
                {
                    throw new StorageException(string.Format("Error setting storage for component {0} for field {1}.", _component.GetType(), _field.Name), e);
                }
            }
        }

        private sealed class PropertySetter : ISetter
        {
            private object _component;

            private PropertyInfo _property;

            private IStorage _storage;

            public PropertySetter(IStorage storage, object component, PropertyInfo property)
            {
                _storage = storage;
                _component = component;
                _property = property;
            }

            public void Set()
            {
                MethodInfo method = new Getter<object>(_storage.Get<object>).Method.GetGenericMethodDefinition().MakeGenericMethod(_property.PropertyType);
                // Unlike the field setter, this setter does not wrap errors; they propagate as
                // reflection throws them.
                _property.SetValue(_component, method.Invoke(_storage, null), null);
            }
        }

        private sealed class SetterSubscriber
        {
            private ISetter _setter;

            internal SetterSubscriber(ISetter setter)
            {
                _setter = setter;
            }

            internal void OnChanged(object s, EventArgs e)
            {
                // Sender and event arguments are ignored, and every event simply reruns the
                // setter.
                _setter.Set();
            }
        }

        private IComponentConfiguration _configuration;

        private IComponentLocator _locator;

        private object SetUp(object component, Type implementationType, Type contractType, Func<object, object> next)
        {
            // Instance fields of any visibility are inspected, and attributes are looked up
            // including inherited ones.
            FieldInfo[] fields = implementationType.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

            for (int f = 0; f < fields.Length; f++)
            {
                FieldInfo field = fields[f];
                StorageAttribute setterAttribute = (StorageAttribute)Attribute.GetCustomAttribute(field, typeof(StorageAttribute), true);

                if (setterAttribute != null)
                {
                    // IsFamily is true only for protected fields, so marked fields that are
                    // private, public or protected internal throw.
                    if (!field.IsFamily)
                    {
                        throw new Exception("Field " + field.Name + " marked with StorageAttribute should be protected.");
                    }
                    if (!field.Name.StartsWith("_"))
                    {
                        throw new Exception("Field " + field.Name + " should have a name starting with an underscore.");
                    }

                    // Storage is resolved from the locator once per marked member at setup time,
                    // and the setter keeps that instance for later refreshes.
                    IStorage storage = _locator.Get<IStorage>();
                    FieldSetter fieldSetter = new FieldSetter(storage, component, field);
                    fieldSetter.Set();

                    if (!string.IsNullOrEmpty(setterAttribute.EventDependency))
                    {
                        SetterSubscriber setterSubscriber = new SetterSubscriber(fieldSetter);
                        // The broker receives the subscriber instance together with the MethodInfo
                        // of its OnChanged, not a delegate.
                        _locator.Get<IEventBroker>().Subscribe(setterAttribute.EventDependency, setterSubscriber, new EventHandler(setterSubscriber.OnChanged).Method);
                    }
                }
            }

            PropertyInfo[] properties = implementationType.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

            for (int f = 0; f < properties.Length; f++)
            {
                PropertyInfo property = properties[f];
                StorageAttribute setterAttribute = (StorageAttribute)Attribute.GetCustomAttribute(property, typeof(StorageAttribute), true);

                // Unlike fields, properties are not checked for visibility or naming.
                if (setterAttribute != null)
                {
                    IStorage storage = _locator.Get<IStorage>();
                    PropertySetter propertySetter = new PropertySetter(storage, component, property);
                    propertySetter.Set();

                    if (!string.IsNullOrEmpty(setterAttribute.EventDependency))
                    {
                        SetterSubscriber setterSubscriber = new SetterSubscriber(propertySetter);
                        _locator.Get<IEventBroker>().Subscribe(setterAttribute.EventDependency, setterSubscriber, new EventHandler(setterSubscriber.OnChanged).Method);
                    }
                }
            }

            // The next strategy receives the component only after every marked member has been
            // set.
            return next(component);
        }

        object IDependencyInjectorStrategy.SetUp(object component, Type implementationType, Type contractType, Func<object, object> next)
        {
            return SetUp(component, implementationType, contractType, next);
        }

        object IDependencyInjectorStrategy.TearDown(object component, Type type)
        {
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
