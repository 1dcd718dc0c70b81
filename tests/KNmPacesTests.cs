using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmPacesBD;
using KNmPacesWCF;
using Xunit;

namespace KNmPacesBD.Tests
{
    /// <summary>
    /// Calls KNmPaces as a COM client would, against the stand-in server hosted on a free loopback
    /// port for each test.
    /// </summary>
    public class KNmPacesTests : IDisposable
    {
        readonly int port;
        ServiceHost host;

        public KNmPacesTests()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            host = KNmPacesService.Open(port);
        }

        public void Dispose()
        {
            host.Close();
        }

        KNmPaces Connect(string user)
        {
            KNmPaces client = new KNmPaces();
            client.Set_Appserver("localhost", port.ToString());
            object dataOut;
            string error;
            Assert.Equal(0, client.ProgramLogin(new object[] { user, "clave" }, out dataOut, out error));
            Assert.Equal(new object[] { user }, (object[])dataOut);
            return client;
        }

        [Fact]
        public void LoginAnswersWithTheUserAndRefusesAnEmptyPassword()
        {
            KNmPaces client = Connect("ana");
            object dataOut;
            string error;
            Assert.Equal(1, client.ProgramLogin(new object[] { "ana", "" }, out dataOut, out error));
            Assert.Equal("User and password are required", error);
            client.Dispose();
        }
    }
}
