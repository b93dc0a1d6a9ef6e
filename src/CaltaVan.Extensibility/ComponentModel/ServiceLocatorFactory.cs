/*
 * Creates a new ServiceLocator on each Create call and passes it the configuration stored earlier
 * by SetConfiguration, so SetConfiguration must come first.
 */
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel {
  public sealed class ServiceLocatorFactory : IComponentFactory<IServiceLocator>  {

    private IComponentConfiguration _configuration;



    public ServiceLocatorFactory() {

    }



    void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration) {
      _configuration = configuration;
    }

    IServiceLocator IComponentFactory<IServiceLocator>.Create() {
      IServiceLocator target = new ServiceLocator();
      // No locator is set here; the entries receive one only when SetLocator is later called on
      // the result.
      target.SetConfiguration(_configuration);

      return target;
    }

  }

}
