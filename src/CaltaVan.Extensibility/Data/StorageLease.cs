/*
 * Lease of IStorage that fetches the storage as soon as Ready runs instead of waiting for the
 * first request.
 */
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using CaltaVan.Extensibility.Data.Contracts;

namespace CaltaVan.Extensibility.Data {
  public sealed class StorageLease : ComponentLocatorLease.Default<IStorage>  {

    protected override void Ready() {
      ((IComponentLease<IStorage>)this).Get();
    }

  }

}
