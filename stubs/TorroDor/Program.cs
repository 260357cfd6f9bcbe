// Stand-in for the TorroDor SOAP server, which can't be had here: hosts TorroDorService on
// BasicHttpBinding at the address given (loopback by default) until stopped.
using System;
using System.ServiceModel;
using System.Threading;
using WELROTOR.SIX.WSNIXSR;

namespace TorroDor
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "http://127.0.0.1:8733/TorroDor";
            Open(address);
            Console.WriteLine("TorroDor stand-in listening on " + address);
            Thread.Sleep(Timeout.Infinite);
        }

        public static ServiceHost Open(string address)
        {
            ServiceHost host = new ServiceHost(new TorroDorService());
            host.AddServiceEndpoint(typeof(TorroDorSoap), new BasicHttpBinding(), address);
            host.Open();
            return host;
        }
    }
}
