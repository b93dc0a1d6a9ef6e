/*
 * Lets the .NET configuration system read a keyed add/remove/clear list of storage activator
 * entries, building each entry as a StorageActivatorElement and keying it by its Data value.
 */
namespace CaltaVan.Extensibility.Data.Configuration
{
    using System;
    using System.Configuration;

    [ConfigurationCollection(typeof(StorageActivatorElement), CollectionType = ConfigurationElementCollectionType.AddRemoveClearMap)]
    public class StorageActivatorElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new StorageActivatorElement();
        }

        protected override Object GetElementKey(ConfigurationElement element)
        {
            var e = (StorageActivatorElement)element;
            // The Data value is the key that remove entries in the configuration match against.
            return e.Data;
        }
    }
}
