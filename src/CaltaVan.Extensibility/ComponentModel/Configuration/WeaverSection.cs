/*
 * Configuration section whose strategies child element is read as the weaver strategy collection.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    public class WeaverSection : ConfigurationSection
    {
        [ConfigurationProperty("strategies")]
        public WeaverStrategyElementCollection Strategies { get { return (WeaverStrategyElementCollection) this["strategies"]; } }
    }
}
