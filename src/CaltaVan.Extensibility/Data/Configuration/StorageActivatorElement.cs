/*
 * Configuration entry pairing a data name with an activator name. Both are required, and both are
 * marked as key properties.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.Data.Configuration
{
    public class StorageActivatorElement : ConfigurationElement
    {
        [ConfigurationProperty("data", IsRequired = true, IsKey = true)]
        public string Data { get { return (string) this["data"]; } }

        [ConfigurationProperty("activator", IsRequired = true, IsKey = true)]
        public string Activator { get { return (string) this["activator"]; } }
    }
}
