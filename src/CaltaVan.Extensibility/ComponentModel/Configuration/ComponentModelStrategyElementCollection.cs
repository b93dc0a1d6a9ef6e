/*
 * Configuration collection of strategy entries that accepts add, remove and clear elements.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    [ConfigurationCollection(typeof(ComponentModelStrategyElement), CollectionType = ConfigurationElementCollectionType.AddRemoveClearMap)]
    public class ComponentModelStrategyElementCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Builds an empty strategy entry for each add element the configuration system reads.
        /// </summary>
        protected override ConfigurationElement CreateNewElement()
        {
            return new ComponentModelStrategyElement();
        }

        /// <summary>
        /// The strategy name is the key that remove elements and lookups match against.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            ComponentModelStrategyElement strategy = (ComponentModelStrategyElement) element;
            return strategy.Strategy;
        }
    }
}
