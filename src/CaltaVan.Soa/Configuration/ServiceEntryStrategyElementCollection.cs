/*
 * Holds the strategy entries and supplies the element factory and key that the configuration
 * system needs to build and match them.
 */
using System.Configuration;

namespace CaltaVan.Soa.Configuration
{
    [ConfigurationCollection(typeof(ServiceEntryStrategyElement), CollectionType = ConfigurationElementCollectionType.AddRemoveClearMap)]
    public class ServiceEntryStrategyElementCollection : ConfigurationElementCollection
    {
        static ServiceEntryStrategyElementCollection()
        {
            _properties = new ConfigurationPropertyCollection();
        }

        #region ConfigurationElementCollection Members

        /// <summary>
        /// Called for each element the configuration reader encounters.
        /// </summary>
        protected override ConfigurationElement CreateNewElement()
        {
            return new ServiceEntryStrategyElement();
        }

        /// <summary>
        /// Keys on the strategy type string, so a remove entry matches an earlier add only by
        /// identical text.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            ServiceEntryStrategyElement strategyElement = (ServiceEntryStrategyElement)element;
            return strategyElement.Strategy;
        }
        #endregion

        private static ConfigurationPropertyCollection _properties;
    }
}
