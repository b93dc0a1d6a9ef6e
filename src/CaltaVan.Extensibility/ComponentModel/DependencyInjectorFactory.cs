/*
 * Creates dependency injectors: the configuration received through IComponentConfigurationConsumer
 * is stored and passed to every DependencyInjector that Create builds.
 */
#region Using Directives

using CaltaVan.Extensibility.ComponentModel.Contracts;

#endregion

namespace CaltaVan.Extensibility.ComponentModel
{
    public sealed class DependencyInjectorFactory : IComponentFactory<IDependencyInjector>,
                                                    IComponentConfigurationConsumer
    {
        #region Fields

        private IComponentConfiguration _configuration;

        #endregion

        #region IComponentConfigurationConsumer Members

        void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration)
        {
            _configuration = configuration;
        }

        #endregion

        #region IComponentFactory<IDependencyInjector> Members

        /// <summary>
        /// Each call returns a new instance; if SetConfiguration has not run yet, the injector is
        /// handed a null configuration.
        /// </summary>
        IDependencyInjector IComponentFactory<IDependencyInjector>.Create()
        {
            IDependencyInjector injector = new DependencyInjector();
            injector.SetConfiguration(_configuration);

            return injector;
        }

        #endregion
    }
}
