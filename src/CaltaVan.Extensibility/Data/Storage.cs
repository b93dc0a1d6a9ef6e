/*
 * Looks up storage objects by data type through activators listed in the storage configuration
 * section. Configuration must be set before the locator, because setting the locator reads the
 * section and builds one activator per entry through the locator's IDependencyInjector. Get then
 * delegates to the activator registered for exactly the requested type.
 */
using System;
using System.Collections.Generic;

using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Configuration;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using CaltaVan.Extensibility.Data.Configuration;
using CaltaVan.Extensibility.Data.Contracts;

namespace CaltaVan.Extensibility.Data
{
    /// <summary>
    /// Storage provider
    /// </summary>
    public sealed class Storage : IStorage, IComponentConfigurationConsumer, IComponentLocatorConsumer
    {
        private const string DebugAssertConfigurationIsNull = "Configuration is null.";

        private const string SectionName = "caltaVan.extensibility/storage";

        private IDictionary<Type, IStorageActivator> _activators;

        private IComponentConfiguration _configuration;

        private IComponentLocator _locator;

        internal Storage()
        {
            _activators = new Dictionary<Type, IStorageActivator>();
        }

        void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration)
        {
            _configuration = configuration;
        }

        TType IStorage.Get<TType>()
        {
            IStorageActivator activator = null;

            // Lookup is by exact type, so a base type or interface of a registered data type is
            // not found.
            if (_activators.TryGetValue(typeof(TType), out activator))
            {
                return activator.Get<TType>();
            }
            else
            {
                throw new StorageException(string.Format("Could not find storage activator for type '{0}'.", typeof(TType)));
            }
        }

        void IComponentLocatorConsumer.SetLocator(IComponentLocator locator)
        {
            _locator = locator;

            StorageSection section = _configuration.GetSection<StorageSection>(SectionName, true);

            Type dataType;
            Type activatorType;

            foreach (StorageActivatorElement storageActivatorElement in section.Activators)
            {
                dataType = TypeActivator.FindType(storageActivatorElement.Data, true);
                activatorType = TypeActivator.FindType(storageActivatorElement.Activator, true);

                // Activators are created through the dependency injector so they receive their own
                // injected dependencies. The result must implement IStorageActivator, and a later
                // entry for the same data type replaces an earlier one.
                _activators[dataType] = (IStorageActivator)locator.Get<IDependencyInjector>().Create(activatorType);
            }
        }
    }
}
