/*
 * Declares the COM-visible contract that KNmPaces implements. COM clients use it to point the
 * component at a server, log in, and pass object arrays through for generic calls, SQL execution,
 * program path lookup and company assignment.
 */
using System;
using System.Runtime.InteropServices;

namespace KNmPacesBD
{
    [ComVisible(true), Guid("458BC35A-5601-4905-907E-987D98F54E4D")]
    public interface IKNmPaces
    {
        void Set_Appserver(string host, string port);
        int ProgramLogin(object p_data_in, out object p_data_out, out  string p_txtError);
        int Generic(object pDataIN,out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
       void  BuscarPathProgramaArreglo(object pArrPrograma,string pStParams,
                            string pStTipUsua,string pStCodUsua,out object pDataOUT);
       int GenerarRMT(object pDataIN);
       void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN,out object pDataOUT,out string pStError);
    }
}
