/*
 * Fallback strategy that answers a component request from the IServiceLocator obtained through the
 * owning locator. For each requested type it asks the service locator whether an entry exists; if
 * one does, it wraps the entry in a lease and caches that lease by type. The lease creates the
 * implementation from the entry on first use and then keeps it. SetLocator must run before any
 * lease is requested.
 */
using System;
using System.Collections.Generic;

using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel
{
    /// <summary>
    /// Strategy to get a lease from the service locator
    /// </summary>
    public sealed class ServiceLocatorStrategy : IComponentLocatorStrategy, IComponentConfigurationConsumer, IComponentLocatorConsumer
    {
        private IComponentLocator _locator;

        private IDictionary<Type, object> _leases;

        public ServiceLocatorStrategy()
        {
            _leases = new Dictionary<Type, object>();
        }

        IComponentLease<TType> IComponentLocatorStrategy.GetLease<TType>()
        {
            object lease = null;

            // Only hits are cached, so a type the service locator lacks is looked up again on
            // every request.
            if (!_leases.TryGetValue(typeof(TType), out lease))
            {
                IServiceLocator serviceLocator = _locator.Get<IServiceLocator>();

                if (serviceLocator.Has<TType>())
                {
                    lease = new ServiceLocatorStrategyLease<TType>(serviceLocator.GetEntry<TType>());
                    _leases[typeof(TType)] = lease;
                }
            }

            // On a miss lease is still null, and casting null gives null, which tells the
            // ComponentLocator to try its next strategy.
            return (IComponentLease<TType>)lease;
        }

        void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration)
        {
        }

        void IComponentLocatorConsumer.SetLocator(IComponentLocator locator)
        {
            _locator = locator;
        }

        private class ServiceLocatorStrategyLease<TType> : IComponentLease<TType>, IComponentConfigurationConsumer, IComponentLocatorConsumer, IComponentLocatorReliant
        {
            private TType _implementation;

            private IServiceEntry _entry;

            public ServiceLocatorStrategyLease(IServiceEntry entry)
            {
                _entry = entry;
            }

            TType IComponentLease<TType>.Get()
            {
                // The implementation is fetched lazily and kept; if GetImplementation returns
                // null, the next Get asks the entry again.
                if (object.ReferenceEquals(_implementation, null))
                {
                    _implementation = (TType)_entry.GetImplementation();
                }

                return _implementation;
            }

            void IComponentLocatorReliant.Ready()
            {
            }

            void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration)
            {
            }

            void IComponentLocatorConsumer.SetLocator(IComponentLocator locator)
            {
            }
        }
    }
}
