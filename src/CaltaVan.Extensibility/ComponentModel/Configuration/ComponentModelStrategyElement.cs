/*
 * Configuration entry naming one strategy. The required strategy attribute is also the entry's
 * key.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    public class ComponentModelStrategyElement : ConfigurationElement
    {
        [ConfigurationProperty("strategy", IsRequired = true, IsKey = true)]
        public string Strategy { get { return (string)this["strategy"]; } }
    }
}
