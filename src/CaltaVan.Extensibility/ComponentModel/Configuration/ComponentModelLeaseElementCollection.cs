/*
 * Maps the lease entries of the component-model configuration section to
 * ComponentModelLeaseElement objects, each keyed by its Component value.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration {
  [ConfigurationCollection(typeof(ComponentModelLeaseElement),
    CollectionType=ConfigurationElementCollectionType.AddRemoveClearMap)]
  public class ComponentModelLeaseElementCollection : ConfigurationElementCollection {

    protected override ConfigurationElement CreateNewElement() {
      return new ComponentModelLeaseElement();
    }

    /// <summary>
    /// Because the Component value is the map key, a remove or a later add in configuration matches
    /// an existing entry by that value.
    /// </summary>
    protected override object GetElementKey(ConfigurationElement element) {
      ComponentModelLeaseElement componentLeaseElement = (ComponentModelLeaseElement)element;
      return componentLeaseElement.Component;
    }

  }

}
