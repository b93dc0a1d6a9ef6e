/*
 * Typed shortcut: Weave<IFoo>(foo) calls Weave(foo, typeof(IFoo), typeof(IFoo)) and casts the
 * result back to IFoo.
 */
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel {
  public static class WeaverExtensions {

    public static TType Weave<TType>(this IWeaver source, TType component) {
      return (TType)source.Weave(component, typeof(TType), typeof(TType));
    }

  }

}
