namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    /// <summary>
    /// Defines the contract implemented by component locator strategies.
    /// </summary>
    public interface IComponentLocatorStrategy : IComponentConfigurationConsumer, IComponentLocatorConsumer
    {
        /// <summary>
        /// Gets a lease that permits to activate a component.
        /// </summary>
        /// <typeparam name="TType">Specifies the component type.</typeparam>
        /// <returns>A lease that permits to activate a component.</returns>
        IComponentLease<TType> GetLease<TType>();
    }
}
