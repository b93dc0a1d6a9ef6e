/*
 * Lease yielding the shared IServiceLocator through Default's per-request or process-wide caching.
 */
#region Using Directives

using CaltaVan.Extensibility.ComponentModel.Contracts;

#endregion

namespace CaltaVan.Extensibility.ComponentModel
{
    public sealed class ServiceLocatorLease : ComponentLocatorLease.Default<IServiceLocator>
    {
    }
}
