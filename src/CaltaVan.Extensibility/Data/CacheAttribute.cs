/*
 * Marks a method for caching with a required scope and an optional Expiry, which CacheStrategy
 * applies as seconds only for Global scope and values above zero.
 */
using System;

namespace CaltaVan.Extensibility.Data {

  [AttributeUsage(AttributeTargets.Method)]
  public sealed class CacheAttribute : Attribute {

    CacheScope _scope;

    Int32 _expiry;


    public CacheAttribute(CacheScope scope) {
      _scope = scope;
    }

    public CacheScope Scope {
      get { return _scope; }
    }

    public Int32 Expiry {
      get { return _expiry; }
      set { _expiry = value; }
    }
  }
}
