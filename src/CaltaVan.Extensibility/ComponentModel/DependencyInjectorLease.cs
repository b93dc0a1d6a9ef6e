/*
 * Lease that yields the shared IDependencyInjector, cached per request or process by Default.
 */
#region Using Directives

using CaltaVan.Extensibility.ComponentModel.Contracts;

#endregion

namespace CaltaVan.Extensibility.ComponentModel
{
    public sealed class DependencyInjectorLease : ComponentLocatorLease.Default<IDependencyInjector>
    {
    }
}
