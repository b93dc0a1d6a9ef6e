/*
 * Stores and fetches values in the ASP.NET application cache for Global scope or in the current
 * request's Items for Ephemeral scope. Outside an HTTP request nothing is read or stored, so Get
 * returns whatever the activator builds, on every call. On a miss, Get calls the activator and
 * stores its result through Set. Set applies absolute expiry from the given CacheExpiry, or, when
 * that is null, keeps the item with no expiry at NotRemovable priority.
 */
using System;
using System.Collections.Generic;
using CaltaVan.Extensibility.Data.Contracts;
using System.Web;
using System.Web.Caching;

namespace CaltaVan.Extensibility.Data
{
    sealed class Cache : ICache
    {
        TType ICache.Get<TType>(CacheScope scope, string key, Func<TType> activator, CacheExpiry expiry)
        {
            TType item = default(TType);
            if (HttpContext.Current != null)
            {
                if (scope == CacheScope.Global)
                {
                    // The cast throws if the stored object is not a TType.
                    item = (TType)HttpRuntime.Cache[key];
                }
                else if (scope == CacheScope.Ephemeral)
                {
                    item = (TType)HttpContext.Current.Items[key];
                }
            }
            // A miss, or a stored null, runs the activator, and its result is written back with
            // the same scope, key and expiry even when it is null. With a null activator, default
            // is returned and nothing is stored.
            if (item == null)
            {
                if (activator != null)
                {
                    item = activator.Invoke();
                    ((ICache)this).Set<TType>(scope, key, item, expiry);
                }
            }
            return item;
        }

        void ICache.Set<TType>(CacheScope scope, string key, TType value, CacheExpiry expiry)
        {
            if (expiry == null)
            {
                if (HttpContext.Current != null)
                {
                    if (scope == CacheScope.Global)
                    {
                        // Setting null in Global scope removes the key instead, because the
                        // runtime cache does not accept null values.
                        if (ReferenceEquals(value, null))
                        {
                            HttpRuntime.Cache.Remove(key);
                        }
                        else
                        {
                            // Cache.Insert replaces an existing key, so a Set on a key that is
                            // already present stores the new value.
                            HttpRuntime.Cache.Insert(key, value, null, System.Web.Caching.Cache.NoAbsoluteExpiration, System.Web.Caching.Cache.NoSlidingExpiration, CacheItemPriority.NotRemovable, null);
                        }
                    }
                    else if (scope == CacheScope.Ephemeral)
                    {
                        // Ephemeral values last only for the current request and ignore expiry;
                        // null is stored as is.
                        HttpContext.Current.Items[key] = value;
                    }
                }
            }
            else
            {
                if (HttpContext.Current != null)
                {
                    if (scope == CacheScope.Global)
                    {
                        if (ReferenceEquals(value, null))
                        {
                            HttpRuntime.Cache.Remove(key);
                        }
                        else
                        {
                            // Expiry is absolute: a 10-minute Duration ends 10 minutes after this
                            // Set no matter how often the key is read, and Normal priority lets
                            // the runtime evict it sooner.
                            HttpRuntime.Cache.Insert(key, value, null, DateTime.Now.Add(expiry.Duration), System.Web.Caching.Cache.NoSlidingExpiration, CacheItemPriority.Normal, null);
                        }
                    }
                    else if (scope == CacheScope.Ephemeral)
                    {
                        HttpContext.Current.Items[key] = value;
                    }
                }
            }
        }
    }
}
