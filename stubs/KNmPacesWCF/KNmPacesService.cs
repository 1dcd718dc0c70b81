// A plain stand-in for the application server, which is another program: it hosts the contract
// IKNmPacesWCF on net.tcp and makes every answer from the call's input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KNmPacesBD.ServiceReference;

namespace KNmPacesWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KNmPacesService : IKNmPacesWCF
    {
        // Packets kept by provider name, shared by all sessions.
        static readonly Dictionary<string, object> packets = new Dictionary<string, object>();
        string user;
        string company;

        public static ServiceHost Open(int port)
        {
            ServiceHost host = new ServiceHost(typeof(KNmPacesService));
            host.AddServiceEndpoint(typeof(IKNmPacesWCF), new NetTcpBinding(SecurityMode.None),
                "net.tcp://localhost:" + port + "/KNmPacesWCF");
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            ServiceHost host = Open(int.Parse(args[0]));
            Console.WriteLine("Listening on net.tcp://localhost:" + args[0] + "/KNmPacesWCF (Enter ends it)");
            // Without a console to read from it runs until it is ended.
            if (Console.ReadLine() == null) Thread.Sleep(Timeout.Infinite);
            host.Close();
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            lock (packets) packets[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            object packet;
            lock (packets)
                if (!packets.TryGetValue(ProviderName, out packet))
                    throw new FaultException("No data kept for provider " + ProviderName);
            RecsOut = 1;
            return packet;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return ProviderName + ": " + string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            lock (packets) return string.Join(",", packets.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            return "Params of " + ProviderName;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return ProviderName + ": row " + Row + ", request " + RequestType;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            OwnerData = ProviderName + ": " + CommandText;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string login = Convert.ToString(pDataIN[0]), password = Convert.ToString(pDataIN[1]);
            pDataOUT = null;
            pStError = "";
            if (login == "" || password == "")
            {
                pStError = "User and password are required";
                return 1;
            }
            user = login;
            pDataOUT = new object[] { user };
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Console.WriteLine("ActualizarSalidas " + pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = pArrPrograma.Select(programa => (object)("programas/" + programa + ".exe " + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Console.WriteLine("GenerarRMT " + string.Join(",", pDataIN));
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Console.WriteLine("AsignaEmpresa " + string.Join(",", pDataIN));
            company = Convert.ToString(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string statement = Convert.ToString(pDataIN[0]);
            pDataOUT = null;
            pStError = "";
            if (statement == "")
            {
                pStError = "The statement is empty";
                return 1;
            }
            pDataOUT = new object[] { statement, user };
            return 0;
        }
    }
}
