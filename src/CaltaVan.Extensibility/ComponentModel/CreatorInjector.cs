/*
 * Decorator strategy that fills fields and properties marked with CreatorAttribute with new
 * instances built by the locator's IDependencyInjector during component set-up. The locator must
 * be supplied through SetLocator before SetUp runs, because every creation goes through it. Once
 * the members are filled, the component goes to the next step of the decorator chain and that
 * step's result is returned. Teardown returns the component unchanged.
 */
using System;
using System.Linq;
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel
{
    public sealed class CreatorInjector : IDependencyInjectorStrategy, IComponentConfigurationConsumer, IComponentLocatorConsumer
    {
        private IComponentConfiguration _configuration;
        private IComponentLocator _locator;

        #region IDependencyInjectorStrategy Members

        Object IDependencyInjectorStrategy.SetUp(Object component, Type implementationType, Type contractType, Func<Object, Object> next)
        {
            // Scans public and non-public instance fields of the implementation type, not the
            // contract type, so protected fields inherited from a base class are filled too.
            var fields = implementationType.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).ToArray();
            for (int i = 0; i < fields.Length; i++)
            {
                var field = fields[i];
                if (Attribute.IsDefined(field, typeof(CreatorAttribute), true))
                {
                    // A marked field that is not protected, or whose name lacks a leading
                    // underscore, stops set-up with a plain Exception; marked fields handled
                    // earlier keep the values already assigned.
                    if (!field.IsFamily)
                    {
                        throw new Exception("Field " + field.Name + " marked with CreatorAttribute should be protected.");
                    }
                    if (!field.Name.StartsWith("_"))
                    {
                        throw new Exception("Field " + field.Name + " should have a name starting with an underscore.");
                    }
                    {
                        // Every marked field gets a fresh instance from Create for the field's
                        // declared type, replacing whatever it held; unlike the property loop,
                        // there is no check for an existing value.
                        Object instance = _locator.Get<IDependencyInjector>().Create(field.FieldType);
                        field.SetValue(component, instance);
                    }
                }
            }

            var properties = implementationType.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).ToArray();
            for (int i = 0; i < properties.Length; i++)
            {
                var property = properties[i];
                if (Attribute.IsDefined(property, typeof(CreatorAttribute), true))
                {
                    // Properties without a setter are skipped silently, and a readable property
                    // that already holds a non-null value is left alone, so only null or
                    // write-only properties receive a new instance.
                    if (property.CanWrite)
                    {
                        if (property.CanRead && !ReferenceEquals(property.GetValue(component, null), null))
                        {
                        }
                        else
                        {
                            Object instance = _locator.Get<IDependencyInjector>().Create(property.PropertyType);
                            property.SetValue(component, instance, null);
                        }
                    }
                }
            }

            // The component moves on only after its members are filled, so later strategies in the
            // chain see it populated; the result is whatever the rest of the chain returns.
            return next.Invoke(component);
        }

        Object IDependencyInjectorStrategy.TearDown(Object component, Type type)
        {
            return component;
        }

        /// <summary>
        /// Decorate places this strategy in the chain that DependencyInjector builds for Decorate,
        /// not among the creators tried by Create.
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
