/*
 * Empty sealed subclass naming the default component locator lease for ICacheClearer; all
 * behaviour comes from the base lease.
 */
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using CaltaVan.Extensibility.Data.Contracts;

namespace CaltaVan.Extensibility.Data
{
    public sealed class CacheClearerLease : ComponentLocatorLease.Default<ICacheClearer>
    {
    }
}
