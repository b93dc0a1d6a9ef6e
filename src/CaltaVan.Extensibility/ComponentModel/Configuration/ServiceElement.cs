/*
 * Holds one configured service as two required type names, contract and implementation, which
 * ServiceLocator resolves to types.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration {
  public sealed class ServiceElement : ConfigurationElement {

    /// <summary>
    /// As the key, contract identifies the entry inside its collection.
    /// </summary>
    [ConfigurationProperty("contract", IsRequired = true, IsKey = true)]
    public string Contract {
      get { return (string)this["contract"]; }
    }

    [ConfigurationProperty("implementation", IsRequired = true)]
    public string Implementation {
      get { return (string)this["implementation"]; }
    }

  }

}
