/*
 * Exposes a WCF service channel to COM clients: each member forwards its arguments to the channel
 * held in com and turns service errors into COMException. Set_Appserver must run first to build
 * the channel, and ProgramLogin should follow, because its input is kept for replay. On
 * communication or timeout errors, several methods call InicializaServer, which rebuilds the
 * channel and logs in again, and then repeat the call once. The other methods rethrow those errors
 * with the text held in Message.
 */
using System;
using System.Runtime.InteropServices;
using Midas;
using System.ServiceModel;

using KNmPacesBD.ServiceReference;
using KactusDiscovery;

namespace KNmPacesBD
{
    /// <summary>
    /// AutoDual exposes the public members to COM for both early and late binding, and the ProgId
    /// lets COM clients create the object by name.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true),Guid("14A3BFCE-B49B-4184-9A2B-1638A203BB58"),ProgId("KNmPacesBD.KNmPaces")]
    public class KNmPaces :IKNmPaces,IAppServer,IDisposable
    {
             
         
        /// <summary>
        /// Service channel. It stays null until Set_Appserver runs, so any earlier call raises
        /// NullReferenceException, which the generic catch turns into a COMException.
        /// </summary>
        IKNmPacesWCF com;

        /// <summary>
        /// Fixed inactivity text. Many of the methods that do not reconnect append it after the
        /// exception type name when a timeout or communication error occurs.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Last login input, saved by ProgramLogin so that InicializaServer can log in again with
        /// the same data. It stays null until ProgramLogin runs.
        /// </summary>
        object g_data_in;
        /// <summary>
        /// These receive the outputs of the replayed login. g_Txterror becomes the COMException
        /// message when that login returns 1.
        /// </summary>
        object g_data_out;
        string g_Txterror;
        /// <summary>
        /// Address from the last Set_Appserver call, reused by InicializaServer to rebuild the
        /// channel.
        /// </summary>
        string g_host;
        string g_port;

        #region OLEDB/ASP/IAppServer Members
        /// <summary>
        /// A null result is mapped to DBNull.Value, so a COM caller gets a database null instead of
        /// a null reference. Communication and timeout errors get one reconnect and one retry. An
        /// exception from the retry leaves the catch block unwrapped.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object resultado = null;

            try
            {
                resultado = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return resultado == null ? System.DBNull.Value : resultado;

            }
            catch(FaultException ex)
            {
                // Faults raised by the service keep their message unchanged.
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // If the replayed login returns 1, InicializaServer throws COMException and the
                // retry below never runs.
                InicializaServer();
                resultado = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return resultado == null ? System.DBNull.Value : resultado;
            }
            catch (System.TimeoutException ex)
            {
                InicializaServer();
                resultado = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return resultado == null ? System.DBNull.Value : resultado;
            }
            catch (System.Exception ex)
            {
                // The type name is joined to the message with no separator, so the text reads as
                // System.InvalidCastException immediately followed by the message.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Normalises the COM arguments first, because the service contract takes Params as
        /// object[].
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null) CommandText = "";
            if (Params is System.DBNull) Params = "";
            // Any value that is not an array is wrapped in a one-element array. For example,
            // Params = 5 gives { 5 }, DBNull gives { "" } after the line above, and null gives {
            // null }. An object[] passes through as it is.
            object[] arrDataIN= Params is object[] && !(Params is System.DBNull) ? (object[])Params : new object[] { Params };

            object resultado = null;

            try
            {
                resultado = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrDataIN, ref OwnerData);
                // On success the caller always gets Params back as an empty string. Any changes
                // the service makes to arrDataIN are not copied into it.
                Params = "";
                return resultado;

            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                resultado = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrDataIN, ref OwnerData); 
                Params = "";
                return resultado;
            }
            catch (System.TimeoutException ex)
            {
                InicializaServer();
                resultado = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrDataIN, ref OwnerData);
                Params = "";
                return resultado;
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// DBNull becomes { "" }. Any other value is cast to object[] before the try block, so a
        /// non-array value reaches the caller as InvalidCastException rather than as COMException.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] arrDataIN= !(Data is System.DBNull) ? (object[])Data : new object[] { "" };
            try
            {
                return com.AS_DataRequest(ProviderName, arrDataIN);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Communication errors here reconnect and retry once. A timeout is not retried.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, arrDataIN);
            }
            catch (System.TimeoutException ex)
            {
                // The inactivity text is joined to the type name with no separator.
                throw new System.Runtime.InteropServices.COMException( ex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Follows the same rule as AS_DataRequest: reconnect only on communication errors. There
        /// are no arguments to prepare.
        /// </summary>
        public object AS_GetProviderNames()
        {

            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }

        }

        /// <summary>
        /// OwnerData goes to the service by reference, so the value the service returns reaches the
        /// caller. Communication errors reconnect and retry once, but timeouts do not.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {

            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException( ex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Passes Row through unchanged and uses the same retry rule as AS_GetParams.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }

        }

        /// <summary>
        /// This method never reconnects. Communication errors carry only the exception message, and
        /// timeouts carry the inactivity text.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
               throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        #endregion

        #region IKNmPaces Members


        /// <summary>
        /// The input is saved before the cast, so InicializaServer can replay it. A non-array value
        /// fails the cast inside the try block and is reported as a COMException with just its
        /// message.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            
            try
            {
                g_data_in = p_data_in;
                object[] t_data_out;

                int retorno = com.ProgramLogin((object[])p_data_in,out t_data_out,out p_txtError);
                p_data_out = t_data_out;

                return retorno;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Communication and timeout errors are returned rather than thrown: the method
                // gives back 0, sets p_data_out to a boxed 0 and puts the text in p_txtError.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (System.TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            
        }

        /// <summary>
        /// DBNull becomes { "" }, and the cast happens before the try block. Communication and
        /// timeout errors do not reconnect here; both report the inactivity text.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] arrDataIN;
            if (pDataIN is System.DBNull) arrDataIN = new object[] { "" };
            else arrDataIN = (object[])pDataIN;

            try
            {
                object[] t_dat_out;
                int retorno = com.Generic(arrDataIN, out t_dat_out);
                pDataOUT = t_dat_out;

                return retorno;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }

        }

        /// <summary>
        /// Returns the date reported by the service. Communication and timeout errors are not
        /// retried, and their COMException joins the type name and the inactivity text with two
        /// spaces.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Passes the program code through unchanged, with the same error handling as
        /// BuscarFechaServidor.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// The cast happens inside the try block, so a non-array value is reported as a
        /// COMException naming InvalidCastException. The service's array result is returned through
        /// pDataOUT.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] t_dat_out;
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out t_dat_out);
                pDataOUT = t_dat_out;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the service's integer as it is. There is no reconnect on communication or
        /// timeout errors.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the same cast and error handling as GenerarRMT and returns no result.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Of the methods after ProgramLogin, only this one reconnects and repeats the call on
        /// communication or timeout errors. An exception from the repeat leaves the catch block
        /// unwrapped.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] t_dataOut;
                int retorno = com.EjecutarSQL((object[])pDataIN,out t_dataOut, out pStError);
                pDataOUT = t_dataOut;
                return retorno;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // The SQL may run twice if the first request reached the server before the
                // connection dropped.
                InicializaServer();
                object[] t_dataOut;
                int retorno = com.EjecutarSQL((object[])pDataIN, out t_dataOut, out pStError);
                pDataOUT = t_dataOut;
                return retorno;
            }
            catch (System.TimeoutException ex)
            {
                // A timeout can likewise leave the statement already executed on the server before
                // this second attempt.
                InicializaServer();
                object[] t_dataOut;
                int retorno = com.EjecutarSQL((object[])pDataIN, out t_dataOut, out pStError);
                pDataOUT = t_dataOut;
                return retorno;
            }
            catch (System.Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds the channel from the stored host and port, then replays the stored login and
        /// writes its outputs into g_data_out and g_Txterror. Only a return of 1 counts as a failed
        /// login. The 0 that ProgramLogin returns on a communication error lets the caller go on to
        /// its retry.
        /// </summary>
        private void InicializaServer()
        {
                Set_Appserver(g_host, g_port);
                if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                    throw new System.Runtime.InteropServices.COMException(g_Txterror);
        }

          #region IKNmPaces Members

        /// <summary>
        /// Host and port are stored first so that InicializaServer can reuse them later.
        /// </summary>
        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;
            // Each call creates a fresh channel. The previous one is closed, or aborted if faulted,
            // first.
            Dispose();
            com = new ServiceWrapper<IKNmPacesWCF>(host, port).Channel;
        }

       
        void OnChannelFaulted(object sender, EventArgs e)
         {
         }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// A faulted channel is aborted rather than closed, because Close on a faulted WCF channel
        /// throws.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                    ((IClientChannel)com).Abort();
                else
                    ((IClientChannel)com).Close();
            }
        }

        #endregion
    }
}
