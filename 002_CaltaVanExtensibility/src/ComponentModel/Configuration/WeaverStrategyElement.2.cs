using System.Configuration;
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel.Configuration {
  /// <summary>
  /// Configures a weaving strategy by type name. The order is required.
  /// </summary>
  public sealed class WeaverStrategyElement : ConfigurationElement {

    [ConfigurationProperty("strategy", IsRequired = true, IsKey = true)]
    public string Strategy {
      get { return (string)this["strategy"]; }
    }

    [ConfigurationProperty("factory", IsRequired = false)]
    public string Factory {
      get { return (string)this["factory"]; }
    }

    [ConfigurationProperty("order", IsRequired = true)]
    public WeaverStrategyOrder Order {
      get { return (WeaverStrategyOrder)this["order"]; }
    }

  }

}
