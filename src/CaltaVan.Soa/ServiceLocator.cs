/*
 * Builds a static table from contract types to service entries and hands out proxied
 * implementations from it. The table is filled once, in the type initializer, from the
 * caltaVan/serviceLocator section: configured services first, then the entries of each configured
 * strategy. Callers may add or replace entries at run time. GetService looks up the entry, asks it
 * for an instance and wraps that instance in a policy-injection proxy whose injector is created on
 * first use.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.PolicyInjection;

using CaltaVan.Soa.Configuration;
using CaltaVan.Soa.Contracts;

namespace CaltaVan.Soa
{
    public class ServiceLocator
    {
        /// <summary>
        /// Fails on a missing section, an unresolvable type name (Type.GetType with true throws) or
        /// a duplicate contract. Because it runs from a static field initializer, any such
        /// exception surfaces as a TypeInitializationException on every later use of
        /// ServiceLocator.
        /// </summary>
        private static IDictionary<Type, IServiceEntry> CreateServiceEntries()
        {
            var serviceLocatorSection = ConfigurationManager.GetSection("caltaVan/serviceLocator") as ServiceLocatorSection;
            if (serviceLocatorSection == null)
            {
                throw new Exception("Could not find section 'caltaVan/serviceLocator'.");
            }

            // A ConcurrentDictionary lets later AddServiceEntry calls run alongside lookups from
            // other threads.
            IDictionary<Type, IServiceEntry> serviceEntries = new ConcurrentDictionary<Type, IServiceEntry>();

            // create service entries from configuration

            if (serviceLocatorSection.Services != null)
            {
                foreach (ServiceElement serviceElement in serviceLocatorSection.Services)
                {
                    Type contractType = Type.GetType(serviceElement.Contract, true);
                    Type implementationType = Type.GetType(serviceElement.Implementation, true);
                    
                    IServiceEntry serviceEntry = new ServiceEntry(contractType, implementationType);
                    // Add, unlike the indexer, throws ArgumentException when the contract type is
                    // already present, for example when two contract strings resolve to one type.
                    serviceEntries.Add(contractType, serviceEntry);
                }
            }

            // create service entries from strategies

            if (serviceLocatorSection.Strategies != null)
            {
                foreach (ServiceEntryStrategyElement strategyElement in serviceLocatorSection.Strategies)
                {
                    Type strategyType = Type.GetType(strategyElement.Strategy, true);

                    // The as cast yields null for a type that does not implement the interface,
                    // which the check below turns into a clear error.
                    var strategy = Activator.CreateInstance(strategyType) as IServiceEntryStrategy;
                    if (strategy == null)
                    {
                        throw new Exception(string.Format("Type '{0}' does not implement {1}.", strategyType.FullName, typeof(IServiceEntryStrategy).FullName));
                    }

                    IServiceEntry[] serviceEntriesFromStrategy = strategy.GetEntries();
                    // A strategy may return null to contribute nothing.
                    if (serviceEntriesFromStrategy != null)
                    {
                        foreach (IServiceEntry serviceEntry in serviceEntriesFromStrategy)
                        {
                            // Same duplicate rule: a strategy cannot override a contract already
                            // configured or supplied by an earlier strategy.
                            serviceEntries.Add(serviceEntry.GetContractType(), serviceEntry);
                        }
                    }
                }
            }

            return serviceEntries;
        }

        public static void AddServiceEntry<TContract>(IServiceEntry entry)
        {
            AddServiceEntry(typeof(TContract), entry);
        }

        /// <summary>
        /// Uses the indexer, so it adds a new contract or replaces an existing entry, including one
        /// loaded from configuration.
        /// </summary>
        public static void AddServiceEntry(Type contractType, IServiceEntry entry)
        {
            ServiceEntries[contractType] = entry;
        }

        public static TContract GetService<TContract>()
        {
            return (TContract)GetService(typeof(TContract));
        }

        private static object GetService(Type contractType)
        {
            // Throws for an unregistered contract. For a ServiceEntry, each call yields a fresh
            // instance, so nothing is cached here.
            IServiceEntry serviceEntry = GetServiceEntry(contractType);
            object o = serviceEntry.GetImplementation();

            // Passing the contract type lets the injector build a proxy declared as that type; the
            // first call here also creates the injector.
            o = ServiceLocatorPolicy.Wrap(o, contractType);
            return o;
        }

        private static IServiceEntry GetServiceEntry<TContract>()
        {
            return GetServiceEntry(typeof(TContract));
        }

        private static IServiceEntry GetServiceEntry(Type contractType)
        {
            IServiceEntry serviceEntry = null;

            if (!ServiceEntries.TryGetValue(contractType, out serviceEntry))
            {
                throw new Exception("Could not find service: " + contractType);
            }

            return serviceEntry;
        }

        public static string[] GetDebugInfo()
        {
            var list = new List<string>();
            // Keys on a ConcurrentDictionary is a snapshot, so concurrent additions do not disturb
            // the loop.
            foreach (Type type in ServiceEntries.Keys)
            {
                // The class part shows the runtime type of the entry object, such as ServiceEntry,
                // rather than the implementation it creates.
                string line = string.Format("interface: {0}; class: {1};", type.FullName, ServiceEntries[type].GetType().FullName);
                list.Add(line);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Declared after the methods but initialized before any static member is used; the
        /// dictionary is concurrent, so runtime additions may race with lookups.
        /// </summary>
        private static IDictionary<Type, IServiceEntry> ServiceEntries = CreateServiceEntries();

        #region inner ServiceLocatorPolicy class

        // Summary:
        //     Simple helper to set up a default Policy Injector creation funtionality.
        private class ServiceLocatorPolicy
        {
            /// <summary>
            /// volatile makes the fully created injector visible to threads that read it outside
            /// the lock.
            /// </summary>
            private static volatile PolicyInjector _defaultPolicyInjector;
            private static readonly object _singletonLock = new object();

            // Summary:
            //     Get the policy injector instance.
            //
            // Returns:
            //     The policy injector instance.
            private static PolicyInjector DefaultPolicyInjector
            {
                get
                {
                    // Checked once without the lock so later calls skip locking, and again inside
                    // it so two threads that both saw null create only one injector.
                    if (_defaultPolicyInjector == null)
                    {
                        lock (_singletonLock)
                        {
                            if (_defaultPolicyInjector == null)
                            {
                                // If creation throws, the field stays null and the next call tries
                                // again.
                                _defaultPolicyInjector = GetInjectorFromConfig(ConfigurationSourceFactory.Create());
                            }
                        }
                    }
                    return _defaultPolicyInjector;
                }
            }

            // Summary:
            //     Attempts to create the PolicyInjector from the given configuration source.
            //
            // Parameters:
            //   configurationSource:
            //     The configuration source.
            //
            // Returns:
            //     The policy injector.
            private static PolicyInjector GetInjectorFromConfig(IConfigurationSource configurationSource)
            {
                PolicyInjectorFactory policyInjectorFactory = new PolicyInjectorFactory(configurationSource);

                return policyInjectorFactory.Create();
            }

            // Summary:
            //     Wraps the specified instance in a policy-injecting proxy for the given data
            //     type.
            //
            // Parameters:
            //   instance:
            //     The object to wrap in the proxy.
            //
            //   typeToReturn:
            //     The type that should be used as the declared return type of the proxy type.
            //
            // Returns:
            //     The wrapped proxy object.
            public static object Wrap(object instance, Type typeToReturn)
            {
                return DefaultPolicyInjector.Wrap(instance, typeToReturn);
            }
        }

        #endregion
    }
}
