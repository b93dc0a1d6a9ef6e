/*
 * Describes the component-model configuration section: a factory attribute naming a type, plus
 * factories, leases and strategies child collections, each read through the base indexer.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration {
  public class ComponentModelSection : ConfigurationSection {

    /// <summary>
    /// When the attribute is absent, the default assembly-qualified name selects
    /// ComponentLocatorFactory from this assembly.
    /// </summary>
    [ConfigurationProperty("factory", DefaultValue = "CaltaVan.Extensibility.ComponentModel.ComponentLocatorFactory, CaltaVan.Extensibility")]
    public string Factory {
      get { return (string)this["factory"]; }
    }



    [ConfigurationProperty("factories")]
    public ComponentModelFactoryElementCollection Factories {
      get { return (ComponentModelFactoryElementCollection)this["factories"]; }
    }

    [ConfigurationProperty("leases")]
    public ComponentModelLeaseElementCollection Leases {
      get { return (ComponentModelLeaseElementCollection)this["leases"]; }
    }

    [ConfigurationProperty("strategies")]
    public ComponentModelStrategyElementCollection Strategies {
      get { return (ComponentModelStrategyElementCollection)this["strategies"]; }
    }

  }

}
