/*
 * Holds one configured web service by its contract type name alone; the contract is required and
 * keys the entry.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration {
  public sealed class WebServiceElement : ConfigurationElement {

    [ConfigurationProperty("contract", IsRequired = true, IsKey = true)]
    public string Contract {
      get { return (string)this["contract"]; }
    }
  }

}
