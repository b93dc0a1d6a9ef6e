namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    /// <summary>
    /// Defines the contract implemented by component leases.
    /// </summary>
    /// <typeparam name="TType">Specifies the component type.</typeparam>
    public interface IComponentLease<TType> : IComponentConfigurationConsumer, IComponentLocatorConsumer, IComponentLocatorReliant
    {
        /// <summary>
        /// Gets a component.
        /// </summary>
        /// <returns>A component implementation with a specific contract.</returns>
        TType Get();
    }
}
