/*
 * Copies the example web app into a temporary folder, with the test assemblies in bin and an extra
 * page that clears cached counter values. The app is hosted through ApplicationHost in its own
 * domain. WebHost, created in that domain, runs each request through HttpRuntime and returns the
 * response text. The tests read "name: value<br/>" pairs from that text to check query binding,
 * page events, guard errors and cache lifetime. xUnit shares one WebApp across all tests in the
 * class, so cache state carries over between them, and the folder is deleted when the fixture is
 * disposed.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Xunit;

namespace CaltaVan.Tests
{
    /// <summary>
    /// Runs requests through the real ASP.NET pipeline inside the web app's own domain.
    /// </summary>
    public class WebHost : MarshalByRefObject
    {
        /// <summary>
        /// The call crosses from the test domain into the app's domain, so only the response string
        /// comes back.
        /// </summary>
        public string Get(string page, string query)
        {
            var writer = new StringWriter();
            HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, query, writer));
            return writer.ToString();
        }
    }

    /// <summary>
    /// A temp copy of the example web app with the tests' own page and this assembly in bin/.
    /// </summary>
    public sealed class WebApp : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        public readonly WebHost Host;

        public WebApp()
        {
            // Climbs five folders from the test output directory to reach example/Web.
            var example = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../example/Web"));
            Directory.CreateDirectory(Path.Combine(Dir, "bin"));
            foreach (var file in Directory.GetFiles(example))
                File.Copy(file, Path.Combine(Dir, Path.GetFileName(file)));
            // The test assemblies must be in bin, because ApplicationHost loads WebHost from
            // there.
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                File.Copy(file, Path.Combine(Dir, "bin", Path.GetFileName(file)));
            // The page clears the cached ICounter values, then writes "forgotten" so the test can
            // tell it ran.
            File.WriteAllText(Path.Combine(Dir, "Forget.aspx"),
                "<%@ Page Language=\"C#\" %><% CaltaVan.Extensibility.Data.CacheClearerExtensions.Forget<CaltaVan.Example.Web.ICounter>(" +
                "CaltaVan.Extensibility.ComponentModel.ComponentLocator.Get<CaltaVan.Extensibility.Data.Contracts.ICacheClearer>()).First(); %>forgotten");
            Host = (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", Dir);
        }

        public void Dispose()
        {
            Directory.Delete(Dir, true);
        }
    }

    public class WebTests : IClassFixture<WebApp>
    {
        private readonly WebHost _host;

        public WebTests(WebApp app) { _host = app.Host; }

        private static string Value(string page, string name)
        {
            // The capture runs up to the next tag. For example, "id: 5<br/>" gives "5" for the
            // name "id", and a page without the name gives an empty string.
            return Regex.Match(page, name + ": ([^<]*)<br/>").Groups[1].Value;
        }

        [Fact]
        public void PageReceivesItsEventsQueryAndInjectedMembers()
        {
            var page = _host.Get("Default.aspx", "id=5&name=Ann");
            Assert.Equal("5", Value(page, "id"));
            Assert.Equal("PreInit Init Load PreRender", Value(page, "events"));
            Assert.Equal("True", Value(page, "init complete"));
            Assert.Equal("False", Value(page, "prerender complete"));
            Assert.Equal("5", Value(page, "cast"));
            Assert.Equal("Hello Ann", Value(page, "greeting"));
        }

        /// <summary>
        /// The cases are a non-numeric id and a missing required id.
        /// </summary>
        [Theory]
        [InlineData("id=abc", "is of wrong type")]
        [InlineData("name=Ann", "is required")]
        public void BadQueryGivesQueryStringGuardException(string query, string message)
        {
            var page = _host.Get("Default.aspx", query);
            Assert.Contains("QueryStringGuardException", page);
            Assert.Contains(message, page);
        }

        [Fact]
        public void OptionalAbsentParameterStillRaisesItsEvent()
        {
            Assert.Equal("Hello guest", Value(_host.Get("Default.aspx", "id=5"), "greeting"));
        }

        [Fact]
        public void CacheKeepsGlobalValuesUntilForgottenAndEphemeralOnesForARequest()
        {
            // Two requests show that the global "first" value is shared. "current" holds two
            // readings from one request, which must match each other but differ from the other
            // request's readings.
            var one = _host.Get("Default.aspx", "id=1");
            var two = _host.Get("Default.aspx", "id=2");
            Assert.Equal(Value(one, "first"), Value(two, "first"));
            var current = Value(one, "current").Split(' ');
            Assert.Equal(current[0], current[1]);
            Assert.NotEqual(Value(one, "current"), Value(two, "current"));

            Assert.Contains("forgotten", _host.Get("Forget.aspx", ""));
            // After Forget.aspx runs, a new request must compute a new "first" value.
            Assert.NotEqual(Value(one, "first"), Value(_host.Get("Default.aspx", "id=3"), "first"));
        }
    }
}
