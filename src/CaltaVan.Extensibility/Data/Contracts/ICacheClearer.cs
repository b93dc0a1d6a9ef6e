namespace CaltaVan.Extensibility.Data.Contracts
{
    using ComponentModel.Contracts;

    /// <summary>
    /// Defines the contract implemented by cache clearers provided by this framework.
    /// </summary>
    public interface ICacheClearer : IComponentConfigurationConsumer, IComponentLocatorConsumer
    {
        /// <summary>
        /// Removes an item from the specified scope that is already in the cache.
        /// </summary>
        /// <typeparam name="TType">Specifies the item type.</typeparam>
        /// <param name="scope">Specifies the cache scope.</param>
        /// <returns>A (cached) object that is removed from the cache; null if the object isn't in the cache.</returns>
        TType Forget<TType>(CacheScope scope);
    }
}
