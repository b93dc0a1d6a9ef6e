/*
 * Service registration that pairs a contract type with an implementation type. Each
 * GetImplementation call builds a new implementation instance and decorates it through the
 * locator's dependency injector with both types, so SetLocator must be called first.
 */
using System;
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel
{
    sealed class ServiceEntry : IServiceEntry, IComponentLocatorConsumer
    {
        private Type _contractType;
        private Type _implementationType;
        private IComponentLocator _locator;

        public ServiceEntry(Type serviceType, Type implementationType)
        {
            _contractType = serviceType;
            _implementationType = implementationType;
        }

        #region IServiceEntry Members

        Object IServiceEntry.GetImplementation()
        {
            // Needs a public parameterless constructor on the implementation type; nothing is
            // cached, so each call yields a separate decorated object.
            Object instance = Activator.CreateInstance(_implementationType);
            return _locator.Get<IDependencyInjector>().Decorate(instance, _implementationType, _contractType);
        }


        Type IServiceEntry.GetContractType()
        {
            return _contractType;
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
