/*
 * Contributes one aspect that caches the results of methods carrying CacheAttribute. The pointcut
 * selects concerns with at least one such attribute. The advice then takes the cache from the
 * locator and returns the cached value for the concern's key, calling the wrapped handler only to
 * produce a missing value. SetLocator must run before any advised call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using CaltaVan.Extensibility.Data.Contracts;

namespace CaltaVan.Extensibility.Data {

  public class CacheStrategy : IWeaverStrategy {

    IComponentLocator _locator;

    IEnumerable<Aspect> IWeaverStrategy.GetAspects() {
      yield return new Aspect(new Pointcut(CachePointcut), new Advice(CacheAdvice));
    }

    void IComponentLocatorConsumer.SetLocator(IComponentLocator locator) {
      _locator = locator;
    }

    void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration) {

    }

    private object CacheAdvice(Concern concern, Func<Concern, object> previous) {
            
      try {

          
        CacheAttribute cacheAttribute = concern.MethodAttribute<CacheAttribute>();
        ICache cache = _locator.Get<ICache>();
        CacheScope scope = cacheAttribute.Scope;
          
        string key = CacheKey.GetKey(concern);
        // Example: [Cache(CacheScope.Global, Expiry = 60)] yields a 60-second expiry, while an
        // Expiry of 0 or any scope other than Global passes null.
        return cache.Get<object>(scope, key, () => previous(concern), (cacheAttribute.Expiry > 0 &&
          cacheAttribute.Scope == CacheScope.Global) ? CacheExpiry.Seconds(cacheAttribute.Expiry) : null);
      }
      catch (Exception) {
        // Every failure, including one from the wrapped method, is thrown on unchanged, so the
        // proxy hands the caller the method's own exception.
        throw;
      }
    }

    private bool CachePointcut(Concern concern)
    {


       
        return concern.MethodAttributes<CacheAttribute>().Any();
    }

  }

}
