/*
 * Component factory that returns a new storage object on each Create, either the built-in Storage
 * or the type named by the section's StorageContextTypeName, after passing it the configuration.
 */
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Configuration;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using CaltaVan.Extensibility.Data.Configuration;
using CaltaVan.Extensibility.Data.Contracts;

namespace CaltaVan.Extensibility.Data
{
    /// <summary>
    /// Strategy to create a storage system
    /// </summary>
    public class StorageFactory : IComponentFactory<IStorage>, IComponentConfigurationConsumer
    {
        private const string SectionName = "caltaVan.extensibility/storage";

        private IComponentConfiguration _configuration;

        void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration)
        {
            _configuration = configuration;
        }

        IStorage IComponentFactory<IStorage>.Create()
        {
            // The section is read on every Create, so the configuration must already be set.
            StorageSection section = _configuration.GetSection<StorageSection>(SectionName, true);

            if (string.IsNullOrEmpty(section.StorageContextTypeName))
            {
                // Storage loads its activators only when it is given a locator, which this method
                // does not do.
                IStorage storage = new Storage();
                storage.SetConfiguration(_configuration);
                return storage;
            }
            else
            {
                IStorage storage = TypeActivator.Create<IStorage>(section.StorageContextTypeName, true);
                storage.SetConfiguration(_configuration);
                return storage;
            }
        }
    }
}
