/*
 * Lease for ICache, built on ComponentLocatorLease.Default.
 */
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.Data.Contracts;

namespace CaltaVan.Extensibility.Data {
    public class CacheLease : ComponentLocatorLease.Default<ICache> {}
}
