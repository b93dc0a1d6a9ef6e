/*
 * xUnit tests for the component model: the component locator and its leases, the configured
 * service locator, and the injector's field rules and strategies. They also cover the event
 * broker, the tracing weaver, storage members, the assembler, and the type conversion and
 * activation helpers. They rely on the fixtures and the test configuration. They share the leased
 * locator that Get() returns, so state such as broker subscriptions is common to all of them.
 */
using System;
using System.Diagnostics;
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Configuration;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using CaltaVan.Extensibility.Data;
using CaltaVan.Extensibility.Data.Contracts;
using Xunit;

namespace CaltaVan.Tests
{
    public class ComponentModelTests
    {
        [Fact]
        public void LocatorServesLeasesThenStrategiesAndFactories()
        {
            // Get() with no type returns the same leased locator each time, and a leased
            // IEventBroker is reused in the same way. Create on the locator instead builds a new
            // broker.
            Assert.Same(ComponentLocator.Get(), ComponentLocator.Get());
            var broker = ComponentLocator.Get<IEventBroker>();
            Assert.Same(broker, ComponentLocator.Get<IEventBroker>());
            Assert.NotSame(broker, ComponentLocator.Get().Create<IEventBroker>());
            // IClock has no lease: the service locator strategy serves it.
            Assert.Same(ComponentLocator.Get<IClock>(), ComponentLocator.Get<IClock>());

            // Builds a separate locator from the configuration found by the test assembly's path,
            // whose service locator must know IGreeter.
            var fromExe = ComponentLocator.Create(ComponentConfiguration.Get(typeof(ComponentModelTests).Assembly.Location));
            Assert.True(fromExe.Create<IServiceLocator>().Has<IGreeter>());
        }

        [Fact]
        public void LocatorRefusesUnknownComponentsAndSections()
        {
            // IDisposable has neither a lease nor a strategy, so it is refused. IClock can come
            // through Get<T> but cannot be created directly. An unconfigured section name is
            // refused when the last argument is true.
            Assert.Throws<ComponentConfigurationException>(() => ComponentLocator.Get<IDisposable>());
            Assert.Throws<ComponentConfigurationException>(() => ComponentLocator.Get().Create<IClock>());
            Assert.Throws<ComponentConfigurationException>(() => ComponentConfiguration.Create().GetSection<WeaverSection>("caltaVan.extensibility/none", true));
        }

        [Fact]
        public void ServiceLocatorBuildsConfiguredServices()
        {
            var greeter = ServiceLocator.Get<IGreeter>();
            // "Hello Ann 7 True" shows both injected members: 7 from the created Counter and True
            // because the located clock is not null.
            Assert.Equal("Hello Ann 7 True", greeter.Greet("Ann"));
            // Each Get builds a new greeter, unlike the leased components above.
            Assert.NotSame(greeter, ServiceLocator.Get<IGreeter>());

            var locator = ComponentLocator.Get<IServiceLocator>();
            Assert.True(locator.Has<IGreeter>());
            // Money is not a registered service, so Has is false and Get throws
            // ServiceLocatorException.
            Assert.False(locator.Has<Money>());
            Assert.Equal(typeof(IGreeter), locator.GetEntry<IGreeter>().GetContractType());
            Assert.Throws<ServiceLocatorException>(() => ServiceLocator.Get<Money>());
        }

        [Fact]
        public void InjectorFillsLocatorAndCreatorMembers()
        {
            var injector = ComponentLocator.Get<IDependencyInjector>();
            // Create builds and injects in one step. Decorate fills an instance made with new, and
            // Dispose tears it down again.
            Assert.Equal("Hello Bo 7 True", injector.Create<Greeter>().Greet("Bo"));

            var greeter = new Greeter();
            injector.Decorate(greeter, typeof(Greeter));
            Assert.Equal("Hello Cy 7 True", greeter.Greet("Cy"));
            injector.Dispose(greeter, typeof(Greeter));

            // The assignment compiles only because a conversion exists from Creator<Counter> to
            // Counter. The conversion yields a Counter with its field default of 7.
            Counter counter = new Creator<Counter>();
            Assert.Equal(7, counter.Value);
        }

        [Theory]
        [InlineData(typeof(PublicCreatorField), "should be protected")]
        [InlineData(typeof(UnnamedCreatorField), "starting with an underscore")]
        [InlineData(typeof(PublicLocatorField), "should be protected")]
        public void InjectorRejectsMarkedFieldsOutsideTheRules(Type type, string message)
        {
            var injector = ComponentLocator.Get<IDependencyInjector>();
            // The injector refuses public marked fields and fields without a leading underscore.
            // Only part of the message is matched, and Assert.Throws<Exception> needs the thrown
            // type to be exactly Exception.
            Assert.Contains(message, Assert.Throws<Exception>(() => injector.Create(type)).Message);
        }

        [Fact]
        public void InjectorRefusesAStrategyThatReturnsNull()
        {
            // NullForRefusedStrategy returns null for Refused. The injector is expected to turn
            // that null into a DependencyInjectorException instead of handing it back.
            Assert.Throws<DependencyInjectorException>(() => ComponentLocator.Get<IDependencyInjector>().Create(typeof(Refused)));
        }

        [Fact]
        public void BrokerConnectsPublishersAndSubscribers()
        {
            // The subscriber is obtained before anything is raised, because only an existing
            // subscriber can count. Its count reaches 1 from the publisher's event and 2 from a
            // direct Raise on the same key.
            var subscriber = ServiceLocator.Get<ISubscriber>();
            ServiceLocator.Get<IPublisher>().Change();
            Assert.Equal(1, subscriber.Calls());

            ComponentLocator.Get<IEventBroker>().Raise(Events.Changed, this, EventArgs.Empty);
            Assert.Equal(2, subscriber.Calls());

            var injector = ComponentLocator.Get<IDependencyInjector>();
            var removed = injector.Create<Subscriber>();
            // After Dispose the removed subscriber no longer gets Changed, so its count stays 0
            // even though the broker raises the event again.
            injector.Dispose(removed, typeof(Subscriber));
            ComponentLocator.Get<IEventBroker>().Raise(Events.Changed, this, EventArgs.Empty);
            Assert.Equal(0, removed.Calls());
        }

        [Fact]
        public void WeaverTracesMarkedMethods()
        {
            var lines = new TraceLines();
            // The listener is removed in finally, so a failed call does not leave it collecting
            // trace output from other tests.
            Trace.Listeners.Add(lines);
            try
            {
                ServiceLocator.Get<IGreeter>().Greet("Ann");
            }
            finally
            {
                Trace.Listeners.Remove(lines);
            }
            // The exact list checks that verbose tracing puts the argument on the begin line and
            // that the call writes nothing else.
            Assert.Equal(new[] { "Begin Greeter.Greet (name = Ann)", "End Greeter.Greet" }, lines.Written);
            // Late carries a cache mark but always throws, and the TimeoutException is expected to
            // reach the caller through the aspect.
            Assert.Throws<TimeoutException>(() => ServiceLocator.Get<IClock>().Late());
        }

        [Fact]
        public void StorageFillsMembersAndRefillsThemOnTheirEvent()
        {
            var reader = ServiceLocator.Get<ISettingsReader>();
            // SettingsActivator numbers each Settings it makes, so a refill caused by Refresh
            // shows up as a higher version.
            int version = reader.Version();
            ComponentLocator.Get<IEventBroker>().Raise(Events.Refresh, this, EventArgs.Empty);
            Assert.True(reader.Version() > version);

            var injector = ComponentLocator.Get<IDependencyInjector>();
            // A storage member of a type with nothing to supply it fails. The test expects the
            // StorageException's inner exception to wrap another StorageException, so the nesting
            // depth is part of what it checks.
            Assert.IsType<StorageException>(Assert.Throws<StorageException>(() => injector.Create(typeof(UnknownStorageField))).InnerException.InnerException);
        }

        [Fact]
        public void AssemblerRunsTheMatchingMethod()
        {
            var assembler = ComponentLocator.Get<IAssembler>();
            // Make takes currency first, but the arguments go in amount first, and the result is
            // still right, so the match goes by type and not by position. A lone int matches no
            // method, and the error names the missing transform.
            var money = assembler.Assemble<Money>(5, "EUR");
            Assert.Equal(5, money.Amount);
            Assert.Equal("EUR", money.Currency);
            Assert.Contains("Could not find assembler transform", Assert.Throws<Exception>(() => assembler.Assemble<Money>(5)).Message);
        }

        [Fact]
        public void TypeGuardConvertsOrFallsBack()
        {
            var id = Guid.NewGuid();
            Assert.Equal(5, TypeGuard.Cast<int>("5"));
            Assert.Equal("5", TypeGuard.Cast<string>(5));
            Assert.Equal(id, TypeGuard.Cast<Guid>(id.ToString()));
            Assert.Equal(6, TypeGuard.Cast<int?>("6"));
            // A non-numeric string and DBNull both give the default, and TryCast on null returns
            // false instead of throwing.
            Assert.Equal(3, TypeGuard.Cast<int>("x", 3));
            Assert.Equal(4, TypeGuard.Cast<int>(DBNull.Value, 4));
            int result;
            Assert.False(TypeGuard.TryCast<int>(null, out result));
            Assert.Equal(DayOfWeek.Monday, TypeGuard.Cast<DayOfWeek>("Monday"));
            Guid guid;
            Assert.False(TypeGuard.TryCast(new byte[16], out guid));
        }

        [Fact]
        public void TypeActivatorFindsAndCreatesTypes()
        {
            // Money is found by its full name even though the assembly part of the string names
            // another assembly.
            Assert.Equal(typeof(Money), TypeActivator.FindType("CaltaVan.Tests.Money, NotThisAssembly", true));
            Assert.Null(TypeActivator.FindType("No.Such.Type", false));
            Assert.Throws<TypeActivatorException>(() => TypeActivator.FindType("No.Such.Type", true));
            Assert.IsType<Money>(TypeActivator.Create("CaltaVan.Tests.Money", true));
            // Money does not implement IClock, and the test expects TypeActivatorException when
            // Money is created as one.
            Assert.Throws<TypeActivatorException>(() => TypeActivator.Create<IClock>(typeof(Money)));
        }
    }
}
