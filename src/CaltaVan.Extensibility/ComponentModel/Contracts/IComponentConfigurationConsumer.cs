namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    /// <summary>
    /// Defines the contract implemented by component configuration consumers.
    /// </summary>
    public interface IComponentConfigurationConsumer
    {
        /// <summary>
        /// Sets the configuration.
        /// </summary>
        /// <param name="configuration">Specifies the component configuration.</param>
        void SetConfiguration(IComponentConfiguration configuration);
    }
}
