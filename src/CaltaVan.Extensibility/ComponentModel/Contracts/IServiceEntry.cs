namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    using System;

    /// <summary>
    /// Defines the contracct implemented by dependency injector service entries.
    /// </summary>
    /// <remarks>
    /// Service entries acts like middleware components to inject dependencies to other components. A service entry 
    /// can create new instances or mutate/decorate existing components.  
    /// </remarks>
    public interface IServiceEntry : IComponentLocatorConsumer
    {
        /// <summary>
        /// Gets a new instance of an object that implement a contract.
        /// </summary>
        /// <returns>A new instance of an object that implement a contract.</returns>
        object GetImplementation();

        /// <summary>
        /// Gets the type contract the object implements.
        /// </summary>
        /// <returns>The type contract the object implements.</returns>
        Type GetContractType();
    }
}
