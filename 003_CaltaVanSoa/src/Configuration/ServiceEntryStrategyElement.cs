using System.Configuration;

namespace CaltaVan.Soa.Configuration
{
    public class ServiceEntryStrategyElement : ConfigurationElement
    {
        /// <summary>
        /// Built once per type; the override of Properties makes this collection authoritative.
        /// </summary>
        static ServiceEntryStrategyElement()
        {
            _properties = new ConfigurationPropertyCollection();
            // With no options the attribute is optional at load time, and a missing value reaches
            // Type.GetType as null.
            _strategyProperty = new ConfigurationProperty("strategy", typeof(string), null, ConfigurationPropertyOptions.None);
            _properties.Add(_strategyProperty);
        }

        /// <summary>
        /// The framework reads this collection instead of reflecting over attributes.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        [ConfigurationProperty("strategy", IsRequired = true)]
        public string Strategy
        {
            get { return (string)this[_strategyProperty]; }
        }

        private static ConfigurationProperty _strategyProperty;
        private static ConfigurationPropertyCollection _properties;
    }
}
