/*
 * Builds the component locator from a configuration it creates itself through
 * ComponentConfiguration.Create.
 */
using CaltaVan.Extensibility.ComponentModel.Configuration;
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel {
  public sealed class ComponentLocatorFactory : IComponentFactory<IComponentLocator> {

    IComponentLocator IComponentFactory<IComponentLocator>.Create() {
      return ComponentLocator.Create(ComponentConfiguration.Create());
    }

    /// <summary>
    /// The configuration passed here is not stored, so Create never sees it.
    /// </summary>
    void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration) {
      
    }

  }

}
