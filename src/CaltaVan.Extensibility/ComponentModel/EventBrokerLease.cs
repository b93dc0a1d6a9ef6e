/*
 * Lease for IEventBroker, built on ComponentLocatorLease.Default.
 */
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel {
    public sealed class EventBrokerLease : ComponentLocatorLease.Default<IEventBroker> {}
}
