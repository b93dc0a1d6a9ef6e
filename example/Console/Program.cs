/*
 * Runs a console walk-through of the library. It first adds a console trace listener, so trace
 * output from calls made later can reach the screen. It then asks the component locator for a
 * greeter, whose Greet raises an event to its own handler. It calls the calculator contract once
 * through the component locator and once through a second service locator. Last, it writes a small
 * CSV file to a temp folder, converts it to XML and back to CSV, and prints both files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using CaltaVan.Extensibility.Diagnostics;
using CaltaVan.Parser.Csv;

namespace CaltaVan.Example
{
    /// <summary>
    /// The client's view of the remote calculator, marked for tracing.
    /// </summary>
    [ServiceContract(Name = "ICalculator", Namespace = "urn:caltavan:remote")]
    public interface ICalculator
    {
        [OperationContract, Trace(Verbose = true)]
        int Add(int a, int b);
    }

    public class LocalCalculator : ICalculator
    {
        public int Add(int a, int b) { return a + b; }
    }

    public interface IGreeter
    {
        string Greet(string name);
    }

    public class Greeter : IGreeter
    {
        public const string Greeted = "event://Example/Greeted";

        /// <summary>
        /// Filled by the injector because of the Locator mark. Greet uses it without a null check,
        /// so a Greeter made with new and never decorated throws NullReferenceException in Greet.
        /// </summary>
        [Locator] protected IEventBroker _broker;

        [Trace(Verbose = true)]
        public string Greet(string name)
        {
            // Raises Greeted with the name as its data. OnGreeted below carries the same key in
            // its Event mark, and that shared key is what ties the handler to this raise.
            _broker.Raise(Greeted, this, new EventArgs<string>(name));
            return "Hello " + name;
        }

        [Event(Greeted)]
        protected void OnGreeted(object sender, EventArgs<string> e) { Console.WriteLine("event: greeted " + e.Data); }
    }

    public sealed class ConsoleTrace : TraceListener
    {
        public override void Write(string message) { Console.WriteLine("trace: " + message); }
        /// <summary>
        /// Routes WriteLine through Write, so every trace message gets the same prefix on its own
        /// console line.
        /// </summary>
        public override void WriteLine(string message) { Write(message); }
    }

    public static class Program
    {
        public static void Main()
        {
            Trace.Listeners.Add(new ConsoleTrace());

            Console.WriteLine(ServiceLocator.Get<IGreeter>().Greet("Ann"));

            var calculator = ServiceLocator.Get<ICalculator>();
            // The located calculator is cast to IDisposable and disposed next. Whatever the
            // locator returns for ICalculator must therefore implement IDisposable, or the cast
            // throws InvalidCastException.
            Console.WriteLine("remote 2 + 3 = " + calculator.Add(2, 3));
            ((IDisposable)calculator).Dispose();

            Console.WriteLine("soa 4 + 5 = " + CaltaVan.Soa.ServiceLocator.GetService<ICalculator>().Add(4, 5));

            string dir = Path.Combine(Path.GetTempPath(), "caltavan-example");
            Directory.CreateDirectory(dir);
            // The first data row quotes a field that holds a comma, so the printed files show
            // whether that comma stays inside one value across the round trip.
            File.WriteAllText(Path.Combine(dir, "people.csv"), "Name,Age\r\n\"Smith, Ann\",30\r\nBo,41\r\n");
            new Csv2Xml(Path.Combine(dir, "people.csv"), Path.Combine(dir, "people.xml"), "people", "person").CreateXml();
            // Xml2Csv takes the CSV output path first and the XML input second, which is the
            // reverse of the order Csv2Xml uses.
            new Xml2Csv(Path.Combine(dir, "back.csv"), Path.Combine(dir, "people.xml"), "people", "person").CreateCsv();
            Console.WriteLine(File.ReadAllText(Path.Combine(dir, "people.xml")));
            Console.WriteLine(File.ReadAllText(Path.Combine(dir, "back.csv")));
        }
    }
}
