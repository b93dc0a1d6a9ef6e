/*
 * Supplies a new Cache instance on each Create call; the configuration it receives is not used, so
 * the cache takes no settings from it.
 */
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using CaltaVan.Extensibility.Data.Contracts;

namespace CaltaVan.Extensibility.Data {
  public sealed class CacheFactory : IComponentFactory<ICache>, IComponentConfigurationConsumer {

    ICache IComponentFactory<ICache>.Create() {
      return new Cache();
    }

    void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration) {

    }

  }

}
