/*
 * Configuration collection of strategy elements that creates a ServiceEntryStrategyElement for
 * each entry and identifies entries by their Strategy value, so add, remove and clear entries in
 * the section refer to a strategy by that value.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    /// <summary>
    /// Collection of si entrry strategy elements
    /// </summary>
    [ConfigurationCollection(typeof(ServiceEntryStrategyElement), CollectionType = ConfigurationElementCollectionType.AddRemoveClearMap)]
    public class ServiceEntryStrategyElementCollection : ConfigurationElementCollection
    {
        private static ConfigurationPropertyCollection _properties;

        static ServiceEntryStrategyElementCollection()
        {
            _properties = new ConfigurationPropertyCollection();
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ServiceEntryStrategyElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            ServiceEntryStrategyElement e = (ServiceEntryStrategyElement)element;
            // Because the key is the Strategy value, two entries that name the same strategy share
            // one key.
            return e.Strategy;
        }
    }
}
