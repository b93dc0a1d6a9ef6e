using System.Threading;
using CaltaVan.Extensibility.Data;

namespace CaltaVan.Example.Web
{
    public interface IGreeter
    {
        string Greet(string name);
    }

    public class Greeter : IGreeter
    {
        public string Greet(string name)
        {
            return "Hello " + name;
        }
    }

    public interface ICounter
    {
        string First();
        string Current();
    }

    /// <summary>
    /// Counts its calls; the cache aspect keeps First for the application and Current for one
    /// request.
    /// </summary>
    public class Counter : ICounter
    {
        private static int _count;

        [Cache(CacheScope.Global)]
        public string First()
        {
            return "#" + Interlocked.Increment(ref _count);
        }

        [Cache(CacheScope.Ephemeral)]
        public string Current()
        {
            return "#" + Interlocked.Increment(ref _count);
        }
    }
}
