namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    using System;

    /// <summary>
    /// Defines the contract implemented by dependency injector strategies.
    /// </summary>
    public interface IDependencyInjectorStrategy : IComponentConfigurationConsumer, IComponentLocatorConsumer
    {
        /// <summary>
        /// Gets the dependency injector behavior.
        /// </summary>
        DependencyInjectorBehavior Behavior { get; }

        /// <summary>
        /// Sets up the specified component.
        /// </summary>
        /// <remarks>
        /// If the dependency injector behavior of this strategy is either 'create' or 'decorate' then 
        /// the element parameter is null, otherwise it represents the component to set up.
        /// </remarks>
        /// <param name="component">
        /// Specifies the component to set up. This parameter must be null if the dependency injector behavior 
        /// is either 'create' or 'decorate'.
        /// </param>
        /// <param name="implementationType">Specifies the type the component.</param>
        /// <param name="contractType">Specifies the contract the component.</param>
        /// <param name="next">Specifies the next delegate in the chain to call.</param>
        /// <returns>A component instance implementing the specified contract.</returns>
        object SetUp(object component, Type implementationType, Type contractType, Func<object, object> next);

        /// <summary>
        /// Notifies a strategy the component is about to get disposed.
        /// </summary>
        /// <param name="component">Specifies the component to dispose.</param>
        /// <param name="type">Specifies the contract the component.</param>
        /// <returns>The result of tearing down the component.</returns>
        object TearDown(object component, Type type);
    }
}
