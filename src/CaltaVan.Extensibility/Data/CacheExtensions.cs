using System;
using System.Linq;

using CaltaVan.Extensibility.Data.Contracts;

namespace CaltaVan.Extensibility.Data
{
    /// <summary>
    /// Miscellaneous cache extensions
    /// </summary>
    public static class CacheExtensions
    {
        /// <summary>
        /// Gets value from cache, using default values
        /// </summary>
        /// <typeparam name="TType">Type of the value to get</typeparam>
        /// <param name="source">The cache object</param>
        /// <param name="scope">Cache scope to use</param>
        /// <param name="key">Cache key</param>
        /// <returns>An instance value if found, null otherwise</returns>
        public static TType Get<TType>(this ICache source, CacheScope scope, string key) where TType : class
        {
            // Shorthand for the four-argument Get, with both the activator and the policy left
            // null. The class constraint allows a miss to be returned as null.
            return source.Get<TType>(scope, key, null, null);
        }

        /// <summary>
        /// Gets value from cache, using default values
        /// </summary>
        /// <typeparam name="TType">Type of the value to get</typeparam>
        /// <param name="source">The cache object</param>
        /// <param name="scope">Cache scope to use</param>
        /// <param name="key">Cache key</param>
        /// <param name="activator">A method to create a new cache entry if not existing</param>
        /// <returns>An instance value if found, null otherwise</returns>
        public static TType Get<TType>(this ICache source, CacheScope scope, string key, Func<TType> activator) where TType : class
        {
            // Shorthand for the four-argument Get with the policy left null. What a null policy
            // means is up to the ICache implementation.
            return source.Get<TType>(scope, key, activator, null);
        }

        /// <summary>
        /// Sets value in the cache using a default policy
        /// </summary>
        /// <typeparam name="TType">Type of the value to set</typeparam>
        /// <param name="source">The cache object</param>
        /// <param name="scope">Cache scope to use</param>
        /// <param name="key">Cache key</param>
        /// <param name="value">Cache value</param>
        public static void Set<TType>(this ICache source, CacheScope scope, string key, TType value) where TType : class
        {
            // Shorthand for the four-argument Set with the policy left null. The ICache
            // implementation decides which policy applies then.
            source.Set<TType>(scope, key, value, null);
        }
    }
}
