/*
 * Names the default component locator lease specialised for IWeaver.
 */
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel
{
    public sealed class WeaverLease : ComponentLocatorLease.Default<IWeaver>
    {

    }
}
