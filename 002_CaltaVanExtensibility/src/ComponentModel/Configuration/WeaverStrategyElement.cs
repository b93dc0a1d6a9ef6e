using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    /// <summary>
    /// Names one weaver strategy type; the name is the key.
    /// </summary>
    public class WeaverStrategyElement : ConfigurationElement
    {
        [ConfigurationProperty("strategy", IsRequired = true, IsKey = true)]
        public string Strategy { get { return (string) this["strategy"]; } }
    }
}
