/*
 * Fixture types that the component model tests resolve through configuration. They include a
 * listener that records trace lines, a clock, greeters, a publisher and subscriber, storage and
 * assembler types, and an injector strategy. They also hold fields that break the injector's
 * naming rules and entries for the service-oriented locator. The assembly attribute turns off
 * parallel test runs, because the tests share leased components, static counters and global trace
 * listeners.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using CaltaVan.Extensibility.Data;
using CaltaVan.Extensibility.Data.Contracts;
using CaltaVan.Extensibility.Diagnostics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CaltaVan.Tests
{
    public sealed class TraceLines : TraceListener
    {
        public List<string> Written = new List<string>();
        /// <summary>
        /// Write and WriteLine both add one entry, so the list holds one element per call.
        /// </summary>
        public override void Write(string message) { Written.Add(message); }
        public override void WriteLine(string message) { Written.Add(message); }
    }

    // Contracts and implementations that the tests' App.config registers.
    public interface IClock { int Ticks(); int Late(); }

    public class Clock : IClock
    {
        private int _ticks;
        public int Ticks() { return ++_ticks; }

        /// <summary>
        /// Throws on every call, so a test can check that the cache mark does not swallow the
        /// exception.
        /// </summary>
        [Cache(CacheScope.Global)]
        public int Late() { throw new TimeoutException(); }
    }

    public interface IGreeter { string Greet(string name); }

    public class Counter { public int Value = 7; }

    public class Greeter : IGreeter
    {
        /// <summary>
        /// Both injected fields are protected and start with an underscore, which are the rules the
        /// injector enforces on marked fields.
        /// </summary>
        [Locator] protected IClock _clock;
        [Creator] protected Counter _counter;

        [Trace(Verbose = true)]
        public string Greet(string name) { return "Hello " + name + " " + _counter.Value + " " + (_clock != null); }
    }

    public class PlainGreeter : IGreeter
    {
        public string Greet(string name) { return "Hi " + name; }
    }

    public static class Events
    {
        public const string Changed = "event://tests/Changed";
        public const string Refresh = "event://tests/Refresh";
    }

    public interface IPublisher { void Change(); }

    public class Publisher : IPublisher
    {
        [Event(Events.Changed)]
        public event EventHandler Changed;

        /// <summary>
        /// Raising only when a handler is attached avoids a NullReferenceException when nothing is
        /// wired to the event.
        /// </summary>
        public void Change() { if (Changed != null) Changed(this, EventArgs.Empty); }
    }

    public interface ISubscriber { int Calls(); }

    public class Subscriber : ISubscriber
    {
        private int _calls;
        public int Calls() { return _calls; }

        [Event(Events.Changed)]
        public void OnChanged(object sender, EventArgs e) { _calls++; }
    }

    public class Settings { public int Version; }

    public class SettingsActivator : IStorageActivator
    {
        private static int _made;
        /// <summary>
        /// Each call makes a Settings with the next number, so a refill shows as a higher Version.
        /// The cast goes through object because TType is not known to be Settings.
        /// </summary>
        public TType Get<TType>() { return (TType)(object)new Settings { Version = ++_made }; }
    }

    public interface ISettingsReader { int Version(); }

    public class SettingsReader : ISettingsReader
    {
        /// <summary>
        /// EventDependency names the event on which the tests expect this member to be filled
        /// again.
        /// </summary>
        [Storage(EventDependency = Events.Refresh)] protected Settings _settings;
        public int Version() { return _settings.Version; }
    }

    public class Money
    {
        public int Amount;
        public string Currency;
    }

    public class MoneyAssembler
    {
        [Assembler]
        public Money Make(string currency, int amount) { return new Money { Amount = amount, Currency = currency }; }
    }

    /// <summary>
    /// Returns null for a Refused component, so the injector's check can be seen.
    /// </summary>
    public class Refused { }

    public class NullForRefusedStrategy : IDependencyInjectorStrategy
    {
        public DependencyInjectorBehavior Behavior { get { return DependencyInjectorBehavior.Decorate; } }
        /// <summary>
        /// Returns null only for Refused and passes every other component to the next step
        /// unchanged.
        /// </summary>
        public object SetUp(object component, Type implementationType, Type contractType, Func<object, object> next) { return implementationType == typeof(Refused) ? null : next(component); }
        public object TearDown(object component, Type type) { return component; }
        public void SetConfiguration(IComponentConfiguration configuration) { }
        public void SetLocator(IComponentLocator locator) { }
    }

    /// <summary>
    /// Each of these four types breaks one rule: a public creator field, a creator field without
    /// the underscore prefix, a public locator field, or a storage member that nothing supplies.
    /// </summary>
    public class PublicCreatorField { [Creator] public Counter _counter; }
    public class UnnamedCreatorField { [Creator] protected Counter counter; }
    public class PublicLocatorField { [Locator] public IClock _clock; }
    public class UnknownStorageField { [Storage] protected Money _money; }

    // Soa strategy entries
    public class Entry<TContract, TImplementation> : Soa.Contracts.IServiceEntry where TImplementation : new()
    {
        /// <summary>
        /// Builds a new implementation on every call, which the new() constraint makes possible.
        /// </summary>
        public object GetImplementation() { return new TImplementation(); }
        public Type GetContractType() { return typeof(TContract); }
    }

    public class ClockEntryStrategy : Soa.Contracts.IServiceEntryStrategy
    {
        /// <summary>
        /// The single entry this strategy supplies: IClock served by Clock.
        /// </summary>
        public Soa.Contracts.IServiceEntry[] GetEntries() { return new Soa.Contracts.IServiceEntry[] { new Entry<IClock, Clock>() }; }
    }
}
