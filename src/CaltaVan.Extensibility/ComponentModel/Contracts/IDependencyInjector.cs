namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    using System;

    /// <summary>
    /// Defines the contract implemented by dependency injectors.
    /// </summary>
    public interface IDependencyInjector : IComponentConfigurationConsumer, IComponentLocatorConsumer
    {
        /// <summary>
        /// Decorates the specified component under the implementation of a decorator.
        /// </summary>
        /// <param name="component">Specifies the component.</param>
        /// <param name="implementationType">Specifies the type of the decorator.</param>
        /// <param name="interfaceType">Specifies the interface of the decorator decorated.</param>
        /// <returns>A decorated component.</returns>
        object Decorate(object component, Type implementationType, Type interfaceType);

        /// <summary>
        /// Creates a new component based on its known contract.
        /// </summary>
        /// <param name="type">Specifies the contract.</param>
        /// <returns>The component.</returns>
        object Create(Type type);

        /// <summary>
        /// Disposes the specified component.
        /// </summary>
        /// <param name="component">Specifies the component to dispose.</param>
        /// <param name="type">Specifies the contract implemented by the component.</param>
        void Dispose(object component, Type type);
    }
}
