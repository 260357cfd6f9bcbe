/*
 * Hosts TorroDorService from the TorroDor program on a free loopback port for each test and calls
 * it through a WCF channel, covering a full session and how refusals come back as faults.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using TorroDor;
using WELROTOR.SIX.WSNIXSR;
using Xunit;

namespace WELROTOR.SIX.Tests
{
    public class TorroDorTests : IDisposable
    {
        private readonly ServiceHost host;
        private readonly ChannelFactory<TorroDorSoap> factory;
        private readonly TorroDorSoap client;

        public TorroDorTests()
        {
            // Port 0 lets the system pick a free port, which is read back and then released so the
            // host can bind it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string address = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/TorroDor";
            free.Stop();
            host = Program.Open(address);
            factory = new ChannelFactory<TorroDorSoap>(new BasicHttpBinding(), new EndpointAddress(address));
            client = factory.CreateChannel();
        }

        public void Dispose()
        {
            // Aborts the client factory before closing the host.
            factory.Abort();
            host.Close();
        }

        [Fact]
        public void Session_SignsInKeepsAliveAndSendsItems()
        {
            Guid session = client.AuthenticateRequest("operador", "senha");

            Assert.NotEqual(Guid.Empty, session);
            // A new session has between 0.1 and SessionMinutes (20) minutes left.
            Assert.InRange(client.RemainingTimeSession(session), 0.1, TorroDorService.SessionMinutes);
            client.SetLastInteraction(session);
            Assert.NotNull(client.GeneratePreOccurrenceItems(session, new PreOccurrenceItemInbound()));
            Assert.NotNull(client.GeneratePreOccurrence(new PreOccurrenceInbound()));
        }

        [Fact]
        public void RefusedLoginAndUnknownSession_ArriveAsFaults()
        {
            // An empty password is refused with a typed fault carrying this reason text.
            var refused = Assert.Throws<FaultException<AuthenticatedException>>(() => client.AuthenticateRequest("operador", ""));
            Assert.Equal("login and password are required", refused.Reason.ToString());
            // The contract declares the fault on AuthenticateRequest only: elsewhere it arrives as a plain fault.
            Assert.Throws<FaultException>(() => client.RemainingTimeSession(Guid.NewGuid()));
        }
    }
}
