/*
 * Wraps a lazily created T: the first read of Target asks the locator's dependency injector for an
 * instance and caches it.
 */
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel {
  public sealed class Creator<T> {

    T _target;



    public T Target {
      get {
        if (_target == null) {
          _target = ComponentLocator.Get().Get<IDependencyInjector>().Create<T>();
        }
        return _target;
      }
    }



    /// <summary>
    /// Converts a creator to T by reading Target, so the conversion itself may trigger creation.
    /// </summary>
    public static implicit operator T(Creator<T> creator) {
      return creator.Target;
    }



    public override string ToString() {
      return Target.ToString();
    }

  }

}
