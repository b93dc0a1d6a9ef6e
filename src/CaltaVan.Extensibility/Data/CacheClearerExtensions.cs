/*
 * Adds a Forget overload that passes CacheScope.Global as the scope.
 */
using CaltaVan.Extensibility.Data.Contracts;

namespace CaltaVan.Extensibility.Data {
  public static class CacheClearerExtensions {

    public static TType Forget<TType>(this ICacheClearer source) {
      return source.Forget<TType>(CacheScope.Global);
    }

  }

}
