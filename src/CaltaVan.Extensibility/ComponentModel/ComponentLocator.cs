/*
 * Resolves components by type from a configuration section, holding per-type lease objects for
 * shared instances, per-type factories for new instances, and an ordered list of fallback
 * strategies. Create builds a locator and passes it the configuration. SetConfiguration then reads
 * the section, creates every configured factory, lease and strategy, gives each one the
 * configuration, gives leases and strategies this locator, and finally signals the leases that are
 * ready. Get checks the configured leases first and then asks each strategy in turn; Create
 * consults only the factories.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CaltaVan.Extensibility.ComponentModel.Configuration;
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel
{
    /// <summary>
    /// Component locator based on configuration
    /// </summary>
    public sealed class ComponentLocator : IComponentLocator, IComponentConfigurationConsumer
    {
        private const string SectionName = "caltaVan.extensibility/componentModel";

        /// <summary>
        /// Leases are stored untyped because each one's generic argument differs; Get casts the
        /// entry back to IComponentLease of the requested type.
        /// </summary>
        private IDictionary<Type, object> _leases;

        private IDictionary<Type, object> _factories;

        private IEnumerable<IComponentLocatorStrategy> _strategies;

        private IDictionary<Type, int> _recursionTypeCount;

        private IComponentConfiguration _configuration;

        /// <summary>
        /// Creates a new component locator based on configuration
        /// </summary>
        /// <returns>A component locator instance</returns>
        public static IComponentLocator Create(IComponentConfiguration configuration)
        {
            IComponentLocator locator = new ComponentLocator();
            // SetConfiguration is an explicit interface member, so it is reached through the
            // interface-typed variable.
            locator.SetConfiguration(configuration);
            return locator;
        }

        public static IComponentLocator Get()
        {
            // Returns whatever locator the ComponentLocatorLease yields rather than building a new
            // one from configuration.
            IComponentLease<IComponentLocator> lease = new ComponentLocatorLease();
            return lease.Get();
        }

        public static TType Get<TType>()
        {
            return Get().Get<TType>();
        }

        private ComponentLocator()
        {
            _recursionTypeCount = new Dictionary<Type, int>();
        }

        TType IComponentLocator.Get<TType>()
        {
            object lease;
            
            // A configured lease takes precedence over the strategies. A failed TryGetValue leaves
            // lease null, so if there are no strategies or none matches, the check below throws.
            // Strategy results are not stored in _leases, so each miss asks the strategies again.
            if (!_leases.TryGetValue(typeof(TType), out lease))
            {
                foreach (IComponentLocatorStrategy strategy in _strategies)
                {
                    lease = strategy.GetLease<TType>();

                    if (lease != null)
                    {
                        break;
                    }
                }
            }
            
            if (lease != null)
            {
                return ((IComponentLease<TType>)lease).Get();
            }
            else
            {
                throw new ComponentConfigurationException(string.Format("Could not find lease for component '{0}'.", typeof(TType)));
            }
        }

        TType IComponentLocator.Create<TType>()
        {
            object factory;
            
            // Only factories are searched here, so a type configured only as a lease still throws.
            if (_factories.TryGetValue(typeof(TType), out factory))
            {
                return ((IComponentFactory<TType>)factory).Create();
            }
            else
            {
                throw new ComponentConfigurationException(string.Format("Could not find factory for component '{0}'.", typeof(TType)));
            }
        }

        private void SetConfiguration(object component)
        {
            // Every configured factory, lease and strategy must implement
            // IComponentConfigurationConsumer; otherwise this cast throws InvalidCastException and
            // configuration stops partway.
            IComponentConfigurationConsumer consumer = (IComponentConfigurationConsumer)component;
            consumer.SetConfiguration(_configuration);
        }

        private void SetLocator(object component)
        {
            IComponentLocatorConsumer consumer = (IComponentLocatorConsumer)component;
            consumer.SetLocator(this);
        }

        void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration)
        {
            _configuration = configuration;

            // New dictionaries mean that setting the configuration again drops all previously
            // registered factories and leases.
            _leases = new Dictionary<Type, object>();
            _factories = new Dictionary<Type, object>();

            ComponentModelSection section = _configuration.GetSection<ComponentModelSection>(SectionName, true);

            Type type;
            object instance;
            
            foreach (ComponentModelFactoryElement factoryElement in section.Factories)
            {
                type = TypeActivator.FindType(factoryElement.Component, true);
                instance = TypeActivator.Create(factoryElement.Factory, true);

                SetConfiguration(instance);

                // Indexer assignment lets a later entry for the same component type replace an
                // earlier one instead of throwing.
                _factories[type] = instance;
            }

            foreach (ComponentModelLeaseElement leaseElement in section.Leases)
            {
                type = TypeActivator.FindType(leaseElement.Component, true);
                instance = TypeActivator.Create(leaseElement.Lease, true);

                SetConfiguration(instance);
                
                _leases[type] = instance;
            
                SetLocator(instance);
            }

            IList<IComponentLocatorStrategy> strategies = new List<IComponentLocatorStrategy>();
            _strategies = strategies;

            IComponentLocatorStrategy strategy;
            
            foreach (ComponentModelStrategyElement strategyElement in section.Strategies)
            {
                strategy = TypeActivator.Create<IComponentLocatorStrategy>(strategyElement.Strategy, true);
                SetConfiguration(strategy);
                strategies.Add(strategy);

                SetLocator(strategy);
            }

            // Ready is sent last, after factories, leases and strategies are all registered, so a
            // lease that defers work to Ready can resolve other components through the locator.
            // Only entries in _leases are signalled, not leases produced later by strategies.
            // ToList is needed because ForEach exists on List, not on IEnumerable.
            IEnumerable<IComponentLocatorReliant> reliants = _leases.Values.OfType<IComponentLocatorReliant>();
            reliants.ToList().ForEach(lease => lease.Ready());
        }
    }
}
