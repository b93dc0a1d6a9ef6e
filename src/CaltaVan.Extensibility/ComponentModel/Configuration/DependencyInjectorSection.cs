/*
 * Configuration section whose strategies child element is read as the injector's strategy
 * collection.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    public class DependencyInjectorSection : ConfigurationSection
    {
        [ConfigurationProperty("strategies")]
        public DependencyInjectorStrategyElementCollection Strategies { get { return (DependencyInjectorStrategyElementCollection)this["strategies"]; } }
    }
}
