using System.Configuration;
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    /// <summary>
    /// Names one weaver strategy type; the name is the key. The order is required.
    /// </summary>
    public class WeaverStrategyElement : ConfigurationElement
    {
        [ConfigurationProperty("strategy", IsRequired = true, IsKey = true)]
        public string Strategy { get { return (string) this["strategy"]; } }

        [ConfigurationProperty("factory", IsRequired = false)]
        public string Factory { get { return (string) this["factory"]; } }

        [ConfigurationProperty("order", IsRequired = true)]
        public WeaverStrategyOrder Order { get { return (WeaverStrategyOrder) this["order"]; } }
    }
}
