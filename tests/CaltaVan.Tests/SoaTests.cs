/*
 * Checks the service locator. The greeter contract resolves to a new instance on each request, the
 * clock contract resolves to Clock, and the debug info lists the greeter's interface.
 */
using System;
using CaltaVan.Soa;
using Xunit;

namespace CaltaVan.Tests
{
    public class SoaTests
    {
        [Fact]
        public void LocatorServesConfiguredAndStrategyEntries()
        {
            var greeter = ServiceLocator.GetService<IGreeter>();
            Assert.Equal("Hi Bo", greeter.Greet("Bo"));
            Assert.NotSame(greeter, ServiceLocator.GetService<IGreeter>());
            Assert.IsType<Clock>(ServiceLocator.GetService<IClock>());
            Assert.Contains(ServiceLocator.GetDebugInfo(), line => line.StartsWith("interface: CaltaVan.Tests.IGreeter;"));
        }

        [Fact]
        public void LocatorTakesAddedEntriesAndRefusesUnknownContracts()
        {
            // An unregistered contract throws with a "Could not find service" message until an
            // entry mapping it to Subscriber is added.
            Assert.Contains("Could not find service", Assert.Throws<Exception>(() => ServiceLocator.GetService<ISubscriber>()).Message);
            ServiceLocator.AddServiceEntry<ISubscriber>(new Entry<ISubscriber, Subscriber>());
            Assert.IsType<Subscriber>(ServiceLocator.GetService<ISubscriber>());
        }
    }
}
