/*
 * Decorator strategy that fills fields and properties marked with LocatorAttribute with components
 * fetched from the locator, after the rest of the decorator chain has produced the instance. A
 * reference table maps types to objects already seen, and SetUp calls nested on the same stack
 * share it, so they can hand each other the same objects, including the instance under
 * construction. The table is reset only when an outermost SetUp starts. The locator must be set
 * through SetLocator before any lookup is needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel
{
    /// <summary>
    /// A dedpendency injector strategy that will configuration components for dependency injection when invoked.
    /// </summary>
    public sealed class LocatorInjector : IDependencyInjectorStrategy, IComponentConfigurationConsumer, IComponentLocatorConsumer
    {
        private IDictionary<Type, Int32> _referenceCount = new Dictionary<Type, Int32>();
        /// <summary>
        /// Shared by nested SetUp calls; entries stay until the next outermost call clears them.
        /// </summary>
        private IDictionary<Type, Object> _references = new Dictionary<Type, Object>();

        private IComponentConfiguration _configuration;
        private IComponentLocator _locator;

        #region IDependencyInjectorStrategy Members

        /// <summary>
        /// Delegate type used only to get the MethodInfo of the private SetUp for the stack scan.
        /// </summary>
        private delegate Object SetUpDelegate(Object component, Type implementationType, Type contractType, Func<Object, Object> next);

        /// <summary>
        /// Generic delegate used to reach the generic definition of the locator's Get so it can be
        /// closed over a type known only at run time.
        /// </summary>
        private delegate TType Get<TType>();

        Object IDependencyInjectorStrategy.SetUp(Object component, Type implementationType, Type contractType, Func<Object, Object> next)
        {
            return this.SetUp(component, implementationType, contractType, next);
        }

        private Object SetUp(Object component, Type implementationType, Type contractType, Func<Object, Object> next)
        {
            // Counts stack frames running this private SetUp. A count of 1 means no outer SetUp is
            // active, so entries from any earlier outermost call are discarded; a SetUp reached
            // while another is still on the stack sees 2 or more and keeps the outer entries.
            Int32 count = (from frame in new System.Diagnostics.StackTrace().GetFrames() where frame.GetMethod() == new SetUpDelegate(SetUp).Method select frame).Count();
            if (count == 1)
            {
                _references.Clear();
            }

            // The rest of the chain runs first. Its result is recorded and returned, while the
            // members below are set on the component argument.
            Object instance = next.Invoke(component);

            // The instance is registered under each interface of the implementation type and under
            // that type itself, so a nested set-up with a marked member of any of those types
            // receives this instance, not a new one from the locator.
            var interfaces = implementationType.GetInterfaces();
            for (int i = 0; i < interfaces.Length; i++)
            {
                Type type = interfaces[i];
                _references[type] = instance;
            }

            _references[implementationType] = instance;

            var fields = implementationType.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            for (int i = 0; i < fields.Length; i++)
            {
                var field = fields[i];
                var type = field.FieldType;
                // Fields follow the same protected and leading-underscore rules as CreatorInjector
                // and throw a plain Exception when they break them.
                if (Attribute.IsDefined(field, typeof(LocatorAttribute), true))
                {
                    if (!field.IsFamily)
                    {
                        throw new Exception("Field " + field.Name + " marked with StorageAttribute should be protected.");
                    }
                    if (!field.Name.StartsWith("_"))
                    {
                        throw new Exception("Field " + field.Name + " should have a name starting with an underscore.");
                    }

                    Object store = null;
                    // A table hit is assigned even over an existing field value; on a miss, a
                    // field that is already non-null keeps its value and nothing is added to the
                    // table.
                    if (_references.TryGetValue(type, out store))
                    {
                        field.SetValue(component, store);
                    }
                    else
                    {
                        if (ReferenceEquals(field.GetValue(component), null))
                        {
                            // Closes the locator's generic Get over the field type and invokes it
                            // by reflection, then records the result so later members of the same
                            // type reuse it.
                            var method = new Get<Object>(_locator.Get<Object>).Method.GetGenericMethodDefinition().MakeGenericMethod(new Type[] { type });
                            store = method.Invoke(_locator, null);
                            _references[type] = store;
                            field.SetValue(component, store);
                        }
                    }
                }
            }

            var properties = implementationType.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            for (int i = 0; i < properties.Length; i++)
            {
                var property = properties[i];
                var type = property.PropertyType;
                if (Attribute.IsDefined(property, typeof(LocatorAttribute), true))
                {
                    // Properties need a setter, and a readable property that is already non-null
                    // is left untouched even on a table hit, unlike the field loop.
                    if (property.CanWrite)
                    {
                        if (property.CanRead && !ReferenceEquals(property.GetValue(component, null), null))
                        {
                        }
                        else
                        {
                            Object store = null;
                            if (_references.TryGetValue(type, out store))
                            {
                                property.SetValue(component, store, null);
                            }
                            else
                            {
                                var method = new Get<Object>(_locator.Get<Object>).Method.GetGenericMethodDefinition().MakeGenericMethod(new Type[] { type });
                                store = method.Invoke(_locator, null);
                                _references[type] = store;
                                property.SetValue(component, store, null);
                            }
                        }
                    }
                }
            }

            return instance;
        }

        Object IDependencyInjectorStrategy.TearDown(Object component, Type type)
        {
            return component;
        }

        /// <summary>
        /// Being a Decorate strategy, it runs inside DependencyInjector's decorator chain and in
        /// its teardown, where it returns the component unchanged.
        /// </summary>
        DependencyInjectorBehavior IDependencyInjectorStrategy.Behavior
        {
            get { return DependencyInjectorBehavior.Decorate; }
        }

        #endregion

        #region IComponentConfigurationConsumer Members

        void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration)
        {
            _configuration = configuration;
        }

        #endregion

        #region IComponentLocatorConsumer Members

        void IComponentLocatorConsumer.SetLocator(IComponentLocator locator)
        {
            _locator = locator;
        }

        #endregion
    }
}
