/*
 * Maps one configuration entry that names a strategy type as a raw string, which the locator later
 * loads and instantiates.
 */
using System.Configuration;

namespace CaltaVan.Soa.Configuration
{
    public class ServiceEntryStrategyElement : ConfigurationElement
    {
        static ServiceEntryStrategyElement()
        {
            _properties = new ConfigurationPropertyCollection();
            // The attribute is required at load time and is the key that remove entries name.
            _strategyProperty = new ConfigurationProperty("strategy", typeof(string), null, ConfigurationPropertyOptions.IsRequired | ConfigurationPropertyOptions.IsKey);
            _properties.Add(_strategyProperty);
        }

        /// <summary>
        /// Returning the prebuilt static collection means all instances share the single strategy
        /// property created in the static constructor.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        [ConfigurationProperty("strategy", IsRequired = true)]
        public string Strategy
        {
            // Read through the property object, not by attribute name.
            get { return (string)this[_strategyProperty]; }
        }

        private static ConfigurationProperty _strategyProperty;
        private static ConfigurationPropertyCollection _properties;
    }
}
