/*
 * Starts a remote calculator service on a free loopback port and runs the client calls in a new
 * AppDomain whose configuration file is a temporary copy with the default service address replaced
 * by that port's address. Inside the domain, the calculator from the locator must add correctly,
 * write a trace line, and fail once disposed. After the service is disposed, a fresh call must
 * raise a CommunicationException. The domain and the temporary file are removed whether or not the
 * calls pass.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.ServiceModel;
using CaltaVan.Example;
using CaltaVan.Extensibility.ComponentModel;
using Xunit;

namespace CaltaVan.Tests
{
    public class RemoteServiceTests
    {
        /// <summary>
        /// The stand-in service listens on a free port; the calls run in a domain whose
        /// configuration points the client endpoint there.
        /// </summary>
        [Fact]
        public void WebServiceEntryCallsTheRemoteServiceThroughTheWovenProxy()
        {
            // Port 0 lets the system choose a free port; the listener is stopped right after so
            // the service can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/calculator";
            listener.Stop();

            var setup = AppDomain.CurrentDomain.SetupInformation;
            var config = Path.GetTempFileName();
            File.WriteAllText(config, File.ReadAllText(setup.ConfigurationFile).Replace(RemoteService.Program.DefaultAddress, address));
            setup.ConfigurationFile = config;
            // The new domain gets the edited configuration file, so the test domain's own settings
            // stay unchanged.
            var domain = AppDomain.CreateDomain("remote", null, setup);
            try
            {
                using (RemoteService.Program.Start(address))
                {
                    domain.DoCallBack(CallsReachTheService);
                }
                // This runs after the using block has disposed the service, so nothing listens at
                // the address.
                domain.DoCallBack(UnreachableServiceGivesTheWcfError);
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        private static void CallsReachTheService()
        {
            // Collects traced lines so the begin line for Add, with its arguments, can be checked.
            var lines = new TraceLines();
            Trace.Listeners.Add(lines);
            var calculator = ServiceLocator.Get<ICalculator>();
            Assert.Equal(5, calculator.Add(2, 3));
            Assert.Contains("Begin ICalculator.Add (a = 2, b = 3)", lines.Written);

            ((IDisposable)calculator).Dispose();
            // Once the calculator is disposed, any further call must throw.
            Assert.ThrowsAny<Exception>(() => calculator.Add(1, 1));
        }

        private static void UnreachableServiceGivesTheWcfError()
        {
            Assert.ThrowsAny<CommunicationException>(() => ServiceLocator.Get<ICalculator>().Add(1, 2));
        }
    }
}
