namespace CaltaVan.Extensibility.Data.Contracts
{
    /// <summary>
    /// Defines the contract implemented by storage components provided by this framework.
    /// </summary>
    public interface IStorage : ComponentModel.Contracts.IComponentConfigurationConsumer, ComponentModel.Contracts.IComponentLocatorConsumer
    {
        /// <summary>
        /// Unwraps a storage unit hiding details related to low-level storage interop, like connection pooling.
        /// </summary>
        /// <typeparam name="TType">Specifies the storage unit type.</typeparam>
        /// <returns>A storage unit object.</returns>
        TType Get<TType>();
    }
}
