namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    /// <summary>
    /// Defines the contract implemented by a Concern locators.
    /// </summary>
    public interface IComponentLocator : IComponentConfigurationConsumer
    {
        /// <summary>
        /// Gets a component based a strategy naming convention.
        /// </summary>
        /// <typeparam name="TType">Specifies the component type.</typeparam>
        /// <returns>A component instance.</returns>
        TType Get<TType>();

        /// <summary>
        /// Creates a component based a strategy naming convention.
        /// </summary>
        /// <typeparam name="TType">Specifies the component type.</typeparam>
        /// <returns>A component instance.</returns>
        TType Create<TType>();
    }
}
