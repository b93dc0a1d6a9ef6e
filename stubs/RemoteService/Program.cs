// Stand-in for the remote web service that serviceLocator/webServices entries call: a small WCF
// service over BasicHttpBinding that computes its answers from its arguments. Not the real service.
using System;
using System.ServiceModel;
using System.Threading;

namespace RemoteService
{
    [ServiceContract(Name = "ICalculator", Namespace = "urn:caltavan:remote")]
    public interface ICalculator
    {
        [OperationContract]
        int Add(int a, int b);
    }

    public class Calculator : ICalculator
    {
        public int Add(int a, int b)
        {
            return a + b;
        }
    }

    public static class Program
    {
        public const string DefaultAddress = "http://127.0.0.1:8731/calculator";

        /// <summary>
        /// Serves at the address on the command line, or the default one, until stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : DefaultAddress;
            using (Start(address))
            {
                Console.WriteLine("Serving " + address + "; Ctrl-C stops.");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public static ServiceHost Start(string address)
        {
            var host = new ServiceHost(typeof(Calculator));
            host.AddServiceEndpoint(typeof(ICalculator), new BasicHttpBinding(), address);
            host.Open();
            return host;
        }
    }
}
