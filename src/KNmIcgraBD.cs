using System;
using System.Runtime.InteropServices;
using Midas;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using KactusDiscovery;
using KNmIcgraBD.ServiceReference;

namespace KNmIcgraBD
{
    /// <summary>
    /// Esta Clase server como WCF para el proyecto, esta es la cáscara
    /// A traves de Set_Appserver se reciben los datos de conexión, adicionalmente esta
    /// expuesto de forma publica esto serviria en futuras modificaciones
    /// de servicios en el proyecto, para que otros manejaran esta misma cáscara
    /// En el metodo InicializaServer, vuelve a conectar con el Servidor WCF
    /// y repite el inicio de sesión.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), Guid("B6950844-E88C-4806-BABF-5F203CD32061"), ComVisible(true), ProgId("KNmIcgraBD.KNmIcgra")]
    public class KNmIcgra : IKNmIcgra, IAppServer, IDisposable
    {
        /// <summary>
        /// LLama a la clase que implementara la interface, en cada función se intenta el llamado al
        /// servidor WCF, invocando la función con el mismo nombre
        /// </summary>
        private IAppServerService com;
        /// <summary>
        /// Datos de entrada del inicio de sesión, usados al reconectar
        /// </summary>
        object g_data_in;
        /// <summary>
        /// Datos de salida del inicio de sesión al reconectar
        /// </summary>
        object g_data_out;
        /// <summary>
        /// Texto de error del inicio de sesión al reconectar
        /// </summary>
        string g_Txterror;
        /// <summary>
        /// Nombre del servidor de aplicaciones recibido en Set_Appserver
        /// </summary>
        string g_servidor;
        /// <summary>
        /// Puerto TCP del servidor de aplicaciones recibido en Set_Appserver
        /// </summary>
        string g_puerto;
        /// <summary>
        /// Mensaje de error cuando se pierde la conexión con el servidor
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Implementación de la interface IAppServer
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                // A null result is returned as DBNull.Value so that the COM caller receives a
                // VT_NULL variant and not an empty one.
                object retorno = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (retorno == null)
                    return DBNull.Value;
                return retorno;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Retries exactly once on a freshly created channel after logging in again with
                // the stored g_data_in. If the retry throws, that exception reaches the COM caller
                // as a .NET exception, because it is not inside this try.
                InicializaServer();
                object retorno = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (retorno == null)
                    return DBNull.Value;
                return retorno;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object retorno = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (retorno == null)
                    return DBNull.Value;
                return retorno;
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        /// <summary>
        /// Implementación de la interface IAppServer
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null CommandText is sent to the server as an empty string.
            if (CommandText == null)
                CommandText = "";
            // A DBNull in Params is replaced by an empty string before it is wrapped, because the
            // service contract needs object[].
            if (Params is DBNull)
                Params = "";
            object[] pParams;
            // The DBNull test can never be true once Params is object[]. Any value that is not an
            // array is sent as a one-element array.
            if (Params is object[] && !(Params is DBNull))
                pParams = (object[])Params;
            else
            {
                pParams = new object[1];
                pParams[0] = Params;
            }
            try
            {
                object retorno = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pParams, ref OwnerData);
                // Params is cleared after each call, so the caller never gets back the parameters
                // that the server returned through pParams.
                Params = "";
                return retorno;

            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object retorno = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pParams, ref OwnerData);
                Params = "";
                return retorno;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object retorno = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pParams, ref OwnerData);
                Params = "";
                return retorno;
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        /// <summary>
        /// Implementación de la interface IAppServer
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] objetoFinal;
            // Data must be either DBNull or object[]. Any other value makes the cast throw
            // InvalidCastException, which reaches the caller as it is: the cast is outside the try.
            if (!(Data is DBNull))
                objetoFinal = (object[])Data;
            else
            {
                // A DBNull is sent as a one-element array that holds an empty string, because the
                // contract needs object[].
                objetoFinal = new object[1];
                objetoFinal[0] = "";
            }
            try
            {
                return this.com.AS_DataRequest(ProviderName, objetoFinal);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Unlike ApplyUpdates and GetRecords, a timeout here is not retried. Only a
                // communication error leads to a reconnect and a second attempt.
                InicializaServer();
                return this.com.AS_DataRequest(ProviderName, objetoFinal);
            }
            catch (TimeoutException e)
            {
                // The fixed inactivity message replaces the timeout's own text. Only the exception
                // type name is kept in front of it.
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        /// <summary>
        /// Implementación de la interface IAppServer
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return this.com.AS_GetProviderNames();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return this.com.AS_GetProviderNames();
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        /// <summary>
        /// Implementación de la interface IAppServer
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        /// <summary>
        /// Implementación de la interface IAppServer
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        /// <summary>
        /// Implementación de la interface IAppServer
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                // Execute never reconnects. Every communication error is reported as a
                // COMException.
                this.com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        /// <summary>
        /// Llama a la función que inicializa el contructor de clases en el servidor, para programa login esta
        /// función devuelve un valor que muestra si tuvo un error o no, si la función devuelve distinto de 0
        /// existe un error, adicionalmente in p_data_out vendran la variables del login.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The login input is stored before the call, so a later reconnect always logs in
                // again with the most recent arguments, even if this login fails.
                g_data_in = p_data_in;
                // p_data_in must be object[]. Any other value, DBNull included, throws
                // InvalidCastException, which comes back as a COMException with the message only.
                object[] objeto = (object[])p_data_in;
                object[] rdataOUT;
                int retorno = this.com.ProgramLogin(objeto, out rdataOUT, out p_txtError);
                p_data_out = rdataOUT;
                return retorno;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Connection and timeout errors are reported through the output values and not
                // thrown, with 1 as the error code.
                p_data_out = 0;
                p_txtError = e.Message;
                return 1;
            }
            catch (TimeoutException e)
            {
                p_data_out = 0;
                p_txtError = e.Message;
                return 1;
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
        }
        /// <summary>
        /// Esta es un función que recive y retorna dinámicamente arrays de objetos
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] oDataIN;
            // A DBNull input is sent as a one-element array that holds an empty string. This cast
            // is outside the try, so a non-array input throws InvalidCastException directly and
            // not a COMException.
            if (pDataIN is DBNull)
            {
                oDataIN = new object[1];
                oDataIN[0] = "";
            }
            else
                oDataIN = (object[])pDataIN;
            try
            {
                object[] aDataOut;
                int retorno = this.com.Generic(oDataIN, out aDataOut);
                pDataOUT = aDataOut;
                return retorno;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Generic does not reconnect. A lost session shows up as the inactivity message.
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        /// <summary>
        /// Función que retorna la fecha de servidor
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return this.com.BuscarFechaServidor();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Two spaces separate the type name from the message in these methods. The earlier
                // methods join them with no separator.
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        /// <summary>
        /// Función que envía el código de programa para ser trabajado en el servidor
        /// </summary>
        public void ActualizarSalidas(String pStCodProg)
        {
            try
            {
                this.com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }

        }
        /// <summary>
        /// Función que setea como un arrays de objetos el path en un programa que trabaja en el proyecto
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua, out object pDataOUT)
        {
            try
            {
                // pArrPrograma must be object[]. Otherwise the cast fails and the error is
                // reported as a COMException.
                object[] data = (object[])pArrPrograma;
                object[] pDataSalida;
                this.com.BuscarPathProgramaArreglo(data, pStParams, pStTipUsua, pStCodUsua, out pDataSalida);
                pDataOUT = pDataSalida;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        /// <summary>
        /// Función que envía un arreglo de valores al servidor,
        /// el int es el valor que devuelve el servidor
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] aDataIN = (object[])pDataIN;
                return this.com.GenerarRMT(aDataIN);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        /// <summary>
        /// Función que setea, cual es la empresa conectada por los usarios
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] aDataIN = (object[])pDataIN;
                this.com.AsignaEmpresa(aDataIN);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        /// <summary>
        /// Función que toma un arreglo de codigo de update, insert, delete entre otro códigos
        /// y entrega uno variables para pode trabajar en Vb6
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] aDataIN = (object[])pDataIN;
                object[] aDataOUT;
                int retorno = this.com.EjecutarSQL(aDataIN, out aDataOUT, out pStError);
                pDataOUT = aDataOUT;
                return retorno;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // After the reconnect the input is cast again, because the variables from the try
                // block are out of scope. The retry happens once, outside any try.
                this.InicializaServer();
                object[] aDataIN = (object[])pDataIN;
                object[] aDataOUT;
                int retorno = this.com.EjecutarSQL(aDataIN, out aDataOUT, out pStError);
                pDataOUT = aDataOUT;
                return retorno;
            }
            catch (TimeoutException)
            {
                this.InicializaServer();
                object[] aDataIN = (object[])pDataIN;
                object[] aDataOUT;
                int retorno = this.com.EjecutarSQL(aDataIN, out aDataOUT, out pStError);
                pDataOUT = aDataOUT;
                return retorno;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        /// <summary>
        /// Inicializador del Servidor WCF
        /// </summary>
        void InicializaServer()
        {
            // Keeps the endpoint values so that a reconnect can rebuild the channel with the same
            // values. Set_Appserver must have been called before any reconnect, or the rebuilt
            // channel gets null values.
            this.Set_Appserver(this.g_servidor, this.g_puerto);
            // Any result other than 0 is a failed login, and the call is not retried.
            if (ProgramLogin(this.g_data_in, out this.g_data_out, out this.g_Txterror) != 0)
                throw new COMException(this.g_Txterror);
        }
        /// <summary>
        /// Inicializador del Servidor WCF
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            this.g_servidor = valueA;
            this.g_puerto = valueB;
            // Each call aborts the previous channel and replaces it. The contract requires a
            // session, so server session state is lost with it, and that is why InicializaServer
            // logs in again.
            if (this.com != null)
                ((IClientChannel)this.com).Abort();
            this.com = new ServiceWrapper<IAppServerService>(valueA, valueB).Channel;
        }
        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Cierra el canal con el servidor, o lo aborta si está en estado de falla
        /// </summary>
        public void Dispose()
        {
            // A faulted channel must be aborted, because Close on it throws. The cast assumes the
            // channel object also implements IClientChannel.
            if (this.com != null)
            {
                if (((IClientChannel)this.com).State == CommunicationState.Faulted)
                    ((IClientChannel)this.com).Abort();
                else
                    ((IClientChannel)this.com).Close();
            }
        }
    }
    /// <summary>
    /// Interface IKNmIcgra
    /// </summary>
    [Guid("EE8840CB-98DF-49AA-9FAB-81E38E97D846"), ComVisible(true)]
    public interface IKNmIcgra
    {
        /// <summary>
        /// The COM-facing members besides IAppServer. The same names are implemented by KNmIcgra,
        /// and their order fixes the vtable layout that COM clients bind to.
        /// </summary>
        void Set_Appserver(String valueA, String valueB);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(String pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, String pStParams, String pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(Object pDataIN, out Object pDataOUT, out String pStError);
    }
}
