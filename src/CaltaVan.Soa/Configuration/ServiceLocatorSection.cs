/*
 * Defines the configuration section that groups two child collections. Services map contracts to
 * implementations directly, and strategies name types that supply entries in code. The locator
 * reads both, services first, once when it loads its entry table.
 */
using System.Configuration;

namespace CaltaVan.Soa.Configuration
{
    public class ServiceLocatorSection : ConfigurationSection
    {
        static ServiceLocatorSection()
        {
            _properties = new ConfigurationPropertyCollection();
            _servicesProperty = new ConfigurationProperty("services", typeof(ServiceElementCollection), null);
            _properties.Add(_servicesProperty);
            _strategiesProperty = new ConfigurationProperty("strategies", typeof(ServiceEntryStrategyElementCollection), null);
            _properties.Add(_strategiesProperty);
        }

        [ConfigurationProperty("strategies")]
        public ServiceEntryStrategyElementCollection Strategies
        {
            // The cast holds because the property was registered with this collection type.
            get { return (ServiceEntryStrategyElementCollection)this[_strategiesProperty]; }
        }

        /// <summary>
        /// Shared by every section instance, since it is built once in the static constructor.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        [ConfigurationProperty("services")]
        public ServiceElementCollection Services
        {
            get { return (ServiceElementCollection)this[_servicesProperty]; }
        }

        private static ConfigurationProperty _servicesProperty;
        private static ConfigurationPropertyCollection _properties;
        private static ConfigurationProperty _strategiesProperty;
    }
}
