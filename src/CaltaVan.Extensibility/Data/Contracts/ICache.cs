namespace CaltaVan.Extensibility.Data.Contracts
{
    using System;
    using System.Linq;

    /// <summary>
    /// Defines a generic cache
    /// </summary>
    public interface ICache
    {
        /// <summary>
        /// Gets an item from the specified scope if it's already in the cache, otherwise it creates a new item
        /// using the specified callback and then it caches this item.
        /// </summary>
        /// <typeparam name="TType">Specifies the item type.</typeparam>
        /// <param name="scope">Specifies the cache scope.</param>
        /// <param name="key">Specifies the item key.</param>
        /// <param name="activator">
        /// A cache callback that activates a new item in the scope. 
        /// This callback only gets called when the item request misses the cache item.</param>
        /// <param name="expiry">A callback that activates an expiry strategy.</param>
        /// <returns>
        /// If the requested item isn't in the cache then this method returns a newly created (and cached) object 
        /// that is returned by the cache callback; otherwise, returns the requested item in the cache.
        /// </returns>
        TType Get<TType>(CacheScope scope, string key, Func<TType> activator, CacheExpiry expiry) where TType : class;

        /// <summary>
        /// Caches the specified item after it has inserted or updated in the source.
        /// </summary>
        /// <typeparam name="TType">Specifies the type of the cached item.</typeparam>
        /// <param name="scope">Specifies the cache scope.</param>
        /// <param name="key">Specifies the item key.</param>
        /// <param name="value">Specifies the item to cache.</param>
        /// <param name="expiry">A callback that activates an expiry strategy.</param>
        void Set<TType>(CacheScope scope, string key, TType value, CacheExpiry expiry) where TType : class;
    }
}
