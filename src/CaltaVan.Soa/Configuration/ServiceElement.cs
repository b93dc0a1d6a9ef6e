/*
 * Maps one configuration entry that pairs a contract type name with an implementation type name,
 * both read as raw strings. A static constructor builds the shared property collection that
 * Properties hands to the configuration system, and each getter reads its value through the
 * matching ConfigurationProperty object.
 */
using System.Configuration;

namespace CaltaVan.Soa.Configuration
{
    public class ServiceElement : ConfigurationElement
    {
        /// <summary>
        /// Runs once per type, so every instance shares these three static objects.
        /// </summary>
        static ServiceElement()
        {
            _properties = new ConfigurationPropertyCollection();
            // As the attributes below say, "implementation" is required and "contract" is the
            // required key, which the collection keys on too.
            _implementationProperty = new ConfigurationProperty("implementation", typeof(string), null, ConfigurationPropertyOptions.IsRequired);
            _properties.Add(_implementationProperty);
            _contractProperty = new ConfigurationProperty("contract", typeof(string), null, ConfigurationPropertyOptions.IsRequired | ConfigurationPropertyOptions.IsKey);
            _properties.Add(_contractProperty);
        }

        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        [ConfigurationProperty("contract", IsRequired=true, IsKey=true)]
        public string Contract
        {
            // Returns the string unchanged; resolving it to a Type happens later, in the locator.
            get { return (string)this[_contractProperty]; }
        }

        [ConfigurationProperty("implementation", IsRequired=true)]
        public string Implementation
        {
            get { return (string)this[_implementationProperty]; }
        }

        private static ConfigurationProperty _implementationProperty;
        private static ConfigurationProperty _contractProperty;
        private static ConfigurationPropertyCollection _properties;
    }
}
