/*
 * Holds the list of service entries and tells the configuration system how to create and key them,
 * so add, remove and clear entries match by contract string.
 */
using System.Configuration;

namespace CaltaVan.Soa.Configuration
{
    [ConfigurationCollection(typeof(ServiceElement), CollectionType = ConfigurationElementCollectionType.AddRemoveClearMap)]
    public class ServiceElementCollection : ConfigurationElementCollection
    {
        static ServiceElementCollection()
        {
            _properties = new ConfigurationPropertyCollection();
        }

        #region ConfigurationElementCollection Members
                
        protected override ConfigurationElement CreateNewElement()
        {
            return new ServiceElement();
        }

        /// <summary>
        /// The contract string is the key, so a remove entry must name the same contract text.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            ServiceElement serviceElement = (ServiceElement)element;
            return serviceElement.Contract;
        }
        #endregion

        private static ConfigurationPropertyCollection _properties;
    }
}
