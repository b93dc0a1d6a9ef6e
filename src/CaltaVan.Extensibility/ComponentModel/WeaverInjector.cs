/*
 * Dependency-injector strategy that routes a component through the locator's weaver when it can be
 * proxied: if the contract is an interface or the implementation derives from MarshalByRefObject,
 * the woven result is passed to next, otherwise the component itself is. Teardown returns the
 * component unchanged.
 */
#region Using Directives

using System;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using CaltaVan.Extensibility.Data.Contracts;

#endregion

namespace CaltaVan.Extensibility.ComponentModel
{
    public sealed class WeaverInjector : IDependencyInjectorStrategy,
                                         IComponentConfigurationConsumer,
                                         IComponentLocatorConsumer
    {
        #region Fields

        private IComponentConfiguration _configuration;
        private IComponentLocator _locator;

        #endregion

        #region IDependencyInjectorStrategy Members

        object IDependencyInjectorStrategy.SetUp(object component, Type implementationType, Type contractType, Func<object, object> next)
        {
            // These are the two cases a transparent proxy can represent; SetLocator must have run,
            // since the weaver is fetched from _locator on every call.
            if (contractType.IsInterface || implementationType.IsSubclassOf(typeof(MarshalByRefObject)))
            {
                return next(_locator.Get<IWeaver>().Weave(component, implementationType, contractType));
            }

            return next(component);
        }

        object IDependencyInjectorStrategy.TearDown(object component, Type type)
        {
            return component;
        }

        DependencyInjectorBehavior IDependencyInjectorStrategy.Behavior
        {
            get { return DependencyInjectorBehavior.Mutate; }
        }

        #endregion

        #region IComponentConfigurationConsumer Members

        void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration)
        {
            _configuration = configuration;
        }

        #endregion

        #region IComponentLocatorConsumer Members

        void IComponentLocatorConsumer.SetLocator(IComponentLocator locator)
        {
            _locator = locator;
        }

        #endregion
    }
}
