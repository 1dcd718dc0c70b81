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
        /// <summary>
        /// Kept after the first open so that RestartServer binds the same port and the client's
        /// existing address still reaches the new host.
        /// </summary>
        readonly int port;
        ServiceHost host;

        public KNmPacesTests()
        {
            // Port 0 makes the system pick a free loopback port; the listener is stopped at once
            // so the service host can bind that port.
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
            // A closed channel takes no more calls.
            Assert.Contains("ObjectDisposedException", Assert.Throws<COMException>(() => client.BuscarFechaServidor()).Message);
            // Without Set_Appserver there is no channel at all.
            Assert.Throws<COMException>(() => new KNmPaces().BuscarFechaServidor());
        }

        [Fact]
        public void ProviderDataIsKeptAndReadBack()
        {
            KNmPaces client = Connect("ana");
            int errorCount, recsOut;
            object ownerData = null, parameters = "x";
            Assert.Equal(DBNull.Value, client.AS_ApplyUpdates("Clientes", "paquete", 0, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);
            // Parameters start as "x" here and as DBNull.Value below, and in both cases the test
            // expects an empty string back in them.
            Assert.Equal("paquete", client.AS_GetRecords("Clientes", -1, out recsOut, 0, null, ref parameters, ref ownerData));
            Assert.Equal("", parameters);
            parameters = DBNull.Value;
            Assert.Equal("paquete", client.AS_GetRecords("Clientes", -1, out recsOut, 0, "", ref parameters, ref ownerData));
            Assert.Equal("", parameters);
            Assert.Contains("Clientes", ((string)client.AS_GetProviderNames()).Split(','));
            client.AS_Execute("Clientes", "borrar", ref parameters, ref ownerData);
            Assert.Equal("Clientes: borrar", ownerData);
        }

        [Fact]
        public void ServiceCallsAnswerFromTheirInput()
        {
            KNmPaces client = Connect("ana");
            object dataOut;
            string error;
            Assert.Equal(1, client.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, (object[])dataOut);
            Assert.Equal(0, client.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1", "ana" }, (object[])dataOut);
            client.BuscarPathProgramaArreglo(new object[] { "NM01", "NM02" }, "-p", "A", "ana", out dataOut);
            Assert.Equal(new object[] { "programas/NM01.exe -p", "programas/NM02.exe -p" }, (object[])dataOut);
            Assert.InRange(client.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ServiceErrorsReachTheClient()
        {
            KNmPaces client = Connect("ana");
            int recsOut;
            object ownerData = null, parameters = DBNull.Value, dataOut;
            Assert.Equal("No data kept for provider Vacio",
                Assert.Throws<COMException>(() => client.AS_GetRecords("Vacio", -1, out recsOut, 0, "", ref parameters, ref ownerData)).Message);
            string error;
            // An empty statement is refused through the return value and error text, not by an
            // exception.
            Assert.Equal(1, client.EjecutarSQL(new object[] { "" }, out dataOut, out error));
            Assert.Equal("The statement is empty", error);
        }

        /// <summary>
        /// Closing the host drops every per-session state, including the user stored by
        /// ProgramLogin.
        /// </summary>
        void RestartServer()
        {
            host.Close();
            host = KNmPacesService.Open(port);
        }

        [Fact]
        public void LostConnectionIsRetriedOnlyWhereTheCallAllowsIt()
        {
            KNmPaces client = Connect("luis");
            RestartServer();
            object dataOut;
            string error;
            // The new session only knows "luis" if the client logs in again with the same
            // credentials before retrying.
            Assert.Equal(0, client.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1", "luis" }, (object[])dataOut);

            // After a second restart AS_Execute is expected to fail instead of reconnecting, with
            // a message asking to log in again.
            RestartServer();
            object parameters = null, ownerData = null;
            Assert.Contains("ingrese nuevamente",
                Assert.Throws<COMException>(() => client.AS_Execute("Clientes", "borrar", ref parameters, ref ownerData)).Message);
        }
    }
}
