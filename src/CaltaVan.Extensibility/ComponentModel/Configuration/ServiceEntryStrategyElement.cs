/*
 * Configuration entry naming one strategy. Its single property is declared in code rather than by
 * reflection: the static constructor builds one shared property collection once, and every
 * instance uses it.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    public class ServiceEntryStrategyElement : ConfigurationElement
    {
        static ConfigurationProperty _strategyProperty;

        static ConfigurationPropertyCollection _properties;

        static ServiceEntryStrategyElement()
        {
            _properties = new ConfigurationPropertyCollection();

            // "strategy" is required and is the key that remove entries name.
            _strategyProperty = new ConfigurationProperty("strategy", typeof(string), null, ConfigurationPropertyOptions.IsRequired | ConfigurationPropertyOptions.IsKey);
            _properties.Add(_strategyProperty);
        }

        /// <summary>
        /// Handing the configuration system this collection limits each instance to the strategy
        /// property alone.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        /// <summary>
        /// Reads through the same property object that the collection holds.
        /// </summary>
        [ConfigurationProperty("strategy", IsRequired = true)]
        public string Strategy { get { return (string)this[_strategyProperty]; } }
    }
}
