namespace CaltaVan.Extensibility.Data.Contracts
{
    /// <summary>
    /// Defines the contract implemented by activators of storage providers.
    /// </summary>
    public interface IStorageActivator
    {
        /// <summary>
        /// Gets a new storage component.
        /// </summary>
        /// <typeparam name="TType">The storage component type.</typeparam>
        /// <returns>The new storage provider instance.</returns>
        TType Get<TType>();
    }
}
