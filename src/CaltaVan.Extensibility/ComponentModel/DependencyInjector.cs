/*
 * Runs component construction and disposal through an ordered list of strategies loaded from the
 * caltaVan.extensibility/dependencyInjector configuration section. Strategies are grouped by
 * Behavior: creators may build an instance outright, while decorators and mutators are wrapped
 * into a chain of nested functions that set up an existing instance. SetConfiguration must run
 * before SetLocator, because SetLocator walks the strategy list that SetConfiguration builds and
 * passes the locator to each strategy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CaltaVan.Extensibility.ComponentModel.Configuration;
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel
{
    sealed class DependencyInjector : IDependencyInjector, IComponentConfigurationConsumer, IComponentLocatorConsumer
    {
        private const String SectionName = "caltaVan.extensibility/dependencyInjector";
        private IEnumerable<IDependencyInjectorStrategy> _strategies;
        private IComponentLocator _locator;

        #region IComponentConfigurationConsumer Members

        void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration)
        {
            var section = configuration.GetSection<CaltaVan.Extensibility.ComponentModel.Configuration.DependencyInjectorSection>(DependencyInjector.SectionName, true);

            List<IDependencyInjectorStrategy> strategies = new List<IDependencyInjectorStrategy>();

            // The field points at the list before it is filled, so if activating a strategy
            // throws, _strategies keeps the ones added so far.
            _strategies = strategies;

            // Strategies are created and configured in the order the section lists them, and that
            // order decides the chain order below.
            foreach (DependencyInjectorStrategyElement s in section.Strategies)
            {
                IDependencyInjectorStrategy strategy = TypeActivator.Create<IDependencyInjectorStrategy>(s.Strategy, true);
                strategy.SetConfiguration(configuration);
                strategies.Add(strategy);
            }
        }

        #endregion

        /// <summary>
        /// Each of these filters is lazy, so it reads _strategies when enumerated and keeps the
        /// configured order.
        /// </summary>
        private IEnumerable<IDependencyInjectorStrategy> GetMutators()
        {
            return from strategy in _strategies where strategy.Behavior == DependencyInjectorBehavior.Mutate select strategy;
        }

        private IEnumerable<IDependencyInjectorStrategy> GetCreators()
        {
            return from strategy in _strategies where strategy.Behavior == DependencyInjectorBehavior.Create select strategy;
        }

        private IEnumerable<IDependencyInjectorStrategy> GetDecorators()
        {
            return from strategy in _strategies where strategy.Behavior == DependencyInjectorBehavior.Decorate select strategy;
        }

        /// <summary>
        /// Wraps one strategy around the rest of the chain: the returned function calls the
        /// strategy's SetUp with next as its continuation and turns a null result into a
        /// DependencyInjectorException naming the strategy and implementation type.
        /// </summary>
        private Func<Object, Object> GetDecoratorChainNext(Type implementationType, Type contractType, IDependencyInjectorStrategy strategy, Func<Object, Object> next)
        {
            return (Object component) =>
            {
                component = strategy.SetUp(component, implementationType, contractType, next);
                if (ReferenceEquals(component, null))
                {
                    throw new DependencyInjectorException(String.Format("Dependency injector strategy '{0}' returned null for type '{1}'.", strategy.GetType(), implementationType));
                }
                return component;
            };
        }

        #region IDependencyInjector Members
        object IDependencyInjector.Decorate(Object component, Type implementationType, Type contractType)
        {
            return GetDecoratorsChain(implementationType, contractType).Invoke(component);
        }

        private Func<Object, Object> GetDecoratorsChain(Type implementationType, Type contractType)
        {
            // Decorators come before mutators in the union, and the list is reversed because each
            // loop pass wraps the previous function. For example, decorators A, B and mutator M
            // become M, B, A, producing A(B(M(identity))), so A's SetUp runs first and M runs
            // last.
            var decorators = (from strategy in GetDecorators().Union(GetMutators()) select strategy).Reverse();
            // Innermost step of the chain returns the component unchanged.
            Func<Object, Object> next = (Object component) => component;
            foreach (var strategy in decorators)
            {
                next = GetDecoratorChainNext(implementationType, contractType, strategy, next);
            }
            return next;
        }

        object IDependencyInjector.Create(Type type)
        {
            foreach (var strategy in this.GetCreators())
            {
                // Each creator gets a null component and the full decorator chain as next; it
                // decides whether to run that chain, and the first non-null result is returned
                // without trying later creators.
                var component = strategy.SetUp(null, type, type, this.GetDecoratorsChain(type, type));
                if (!ReferenceEquals(component, null))
                {
                    return component;
                }
            }

            // Used when there are no creators or every creator returned null: the type is
            // activated directly and then decorated.
            return this.Decorate(TypeActivator.Create(type), type);
        }

        void IDependencyInjector.Dispose(Object component, Type type)
        {
            // Teardown runs only decorators, in configured order, each receiving the previous
            // result, and a null from any of them throws; mutators take no part in teardown.
            foreach (var strategy in this.GetDecorators())
            {
                component = strategy.TearDown(component, type);
                if (ReferenceEquals(component, null))
                {
                    throw new DependencyInjectorException(String.Format("Decorator '{0}' returned null for type '{1}'.", strategy.GetType(), type));
                }
            }

            // Creators then tear down in order until one returns null, which ends the loop; the
            // final result is not used.
            foreach (var strategy in this.GetCreators())
            {
                component = strategy.TearDown(component, type);
                if (component == null)
                {
                    break;
                }
            }
        }

        #endregion

        #region IComponentLocatorConsumer Members

        void IComponentLocatorConsumer.SetLocator(IComponentLocator locator)
        {
            _locator = locator;
            // Passes the same locator to every strategy loaded by SetConfiguration.
            foreach (var strategy in _strategies)
            {
                strategy.SetLocator(_locator);
            }
        }

        #endregion
    }
}
