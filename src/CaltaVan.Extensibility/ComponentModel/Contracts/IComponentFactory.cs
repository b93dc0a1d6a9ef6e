namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    /// <summary>
    /// Defines the contract implemented by factories of service providers.
    /// </summary>
    /// <typeparam name="TType">Specifies the contract implemented by the object created.</typeparam>
    public interface IComponentFactory<TType> : IComponentConfigurationConsumer
    {
        /// <summary>
        /// Creates a new service provider.
        /// </summary>
        /// <returns>A new service provider.</returns>
        TType Create();
    }
}
