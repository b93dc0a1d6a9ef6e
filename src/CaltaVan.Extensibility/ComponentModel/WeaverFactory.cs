/*
 * Produces a new Weaver on each Create call; the configuration it is given is not used.
 */
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel {
  public sealed class WeaverFactory : IComponentFactory<IWeaver> {

    void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration) {

    }

    IWeaver IComponentFactory<IWeaver>.Create() {
      return new Weaver();
    }

  }

}
