// Stand-in for the WCF application server behind IAppServerService. It answers from each
// call's input and its session: a session must log in first, and the data packets that
// AS_ApplyUpdates keeps are shared by all sessions.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using KNmIcgraBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServerService : IAppServerService
    {
        /// <summary>
        /// Paquetes de datos guardados por proveedor, comunes a todas las sesiones
        /// </summary>
        static Dictionary<string, object> providers = new Dictionary<string, object>();
        /// <summary>
        /// Datos del inicio de sesión, null mientras la sesión no ingresa
        /// </summary>
        object[] login;

        void CheckLogin()
        {
            if (this.login == null)
                throw new FaultException("No hay sesión: ingrese primero con ProgramLogin");
        }
        object Kept(string ProviderName)
        {
            this.CheckLogin();
            lock (providers)
            {
                object data;
                if (!providers.TryGetValue(ProviderName, out data))
                    throw new FaultException("No hay datos del proveedor " + ProviderName);
                return data;
            }
        }
        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = null;
            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
            {
                pStError = "Falta el usuario";
                return 1;
            }
            this.login = pDataIN;
            pDataOUT = new object[] { pDataIN[0], OperationContext.Current.SessionId };
            pStError = "";
            return 0;
        }
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            this.CheckLogin();
            lock (providers)
                providers[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            RecsOut = Count;
            return this.Kept(ProviderName);
        }
        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            this.CheckLogin();
            return Data[0];
        }
        public object AS_GetProviderNames()
        {
            this.CheckLogin();
            lock (providers)
                return string.Join(",", providers.Keys);
        }
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            return this.Kept(ProviderName);
        }
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            this.CheckLogin();
            return Row;
        }
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            this.CheckLogin();
            Params = CommandText;
        }
        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            this.CheckLogin();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }
        public DateTime BuscarFechaServidor()
        {
            this.CheckLogin();
            return DateTime.Now;
        }
        public void ActualizarSalidas(string pStCodProg)
        {
            this.CheckLogin();
            if (string.IsNullOrEmpty(pStCodProg))
                throw new FaultException("Falta el código de programa");
            Console.WriteLine("ActualizarSalidas: " + pStCodProg);
        }
        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            this.CheckLogin();
            List<object> data = new List<object>(pArrPrograma);
            data.AddRange(new object[] { pStParams, pStTipUsua, pStCodUsua });
            pDataOUT = data.ToArray();
        }
        public int GenerarRMT(object[] pDataIN)
        {
            this.CheckLogin();
            return pDataIN.Length;
        }
        public void AsignaEmpresa(object[] pDataIN)
        {
            this.CheckLogin();
            Console.WriteLine("AsignaEmpresa: " + string.Join(",", pDataIN));
        }
        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            this.CheckLogin();
            pDataOUT = pDataIN;
            pStError = "";
            return pDataIN.Length;
        }
    }
}
