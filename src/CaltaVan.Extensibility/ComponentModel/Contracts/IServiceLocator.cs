namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    /// <summary>
    /// Defines the contract implemented by service locators.
    /// </summary>
    /// <remarks>
    /// A service locator locates service instances that support a specific contract.
    /// </remarks>
    public interface IServiceLocator : IComponentConfigurationConsumer, IComponentLocatorConsumer
    {
        /// <summary>
        /// Searchs a service instance implementing the specified contract.
        /// </summary>
        /// <typeparam name="TType">Specifies the service contract type.</typeparam>
        /// <returns>A service instance implementing the specified contract.</returns>
        TType Get<TType>();

        /// <summary>
        /// Gets a value indicatingf if this service locator has a service entry for the specified contract.
        /// </summary>
        /// <typeparam name="TType">Specifies the service contract type.</typeparam>
        /// <returns>True is this service locator has a service entry for the specified contract.</returns>
        bool Has<TType>();

        /// <summary>
        /// Gets a service entry by the specified contract.
        /// </summary>
        /// <typeparam name="TType">Specifies the service contract.</typeparam>
        /// <returns>A service entry.</returns>
        IServiceEntry GetEntry<TType>();
    }
}
