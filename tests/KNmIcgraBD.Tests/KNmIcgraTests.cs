using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Xunit;
using KNmIcgraBD;

namespace KNmIcgraBD.Tests
{
    /// <summary>
    /// Each test runs KNmIcgra as a client program does, against the stand-in server hosted
    /// in this process on a loopback port.
    /// </summary>
    public class KNmIcgraTests : IDisposable
    {
        /// <summary>
        /// xUnit runs the tests of one class one after another, so each test reopens this port
        /// rather than sharing it.
        /// </summary>
        const int Port = 8631;
        ServiceHost host = AppServer.Program.Host(Port);
        KNmIcgra client = new KNmIcgra();

        public void Dispose()
        {
            this.client.Dispose();
            this.host.Abort();
        }

        object LogIn()
        {
            this.client.Set_Appserver("localhost", Port.ToString());
            object data_out;
            string txtError;
            Assert.Equal(0, this.client.ProgramLogin(new object[] { "usuario" }, out data_out, out txtError));
            return data_out;
        }

        void RestartServer()
        {
            // Abort ends every open session and its login, so the new host starts with no
            // logged-in session.
            this.host.Abort();
            this.host = AppServer.Program.Host(Port);
        }

        [Fact]
        public void ConnectAndLogIn()
        {
            Assert.Equal("usuario", ((object[])this.LogIn())[0]);
            object data_out;
            string txtError;
            // An empty user name is answered with code 1 and a message, not with an exception.
            Assert.Equal(1, this.client.ProgramLogin(new object[] { "" }, out data_out, out txtError));
            Assert.Equal("Falta el usuario", txtError);
            // A login whose session is lost reports an error code with the error's text.
            this.RestartServer();
            Assert.NotEqual(0, this.client.ProgramLogin(new object[] { "usuario" }, out data_out, out txtError));
            Assert.NotEmpty(txtError);
        }

        [Fact]
        public void MidasDataAccess()
        {
            this.LogIn();
            int errorCount, recsOut;
            object ownerData = null, param = DBNull.Value;
            Assert.Equal(DBNull.Value, this.client.AS_ApplyUpdates("clientes", new byte[] { 1, 2, 3 }, -1, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);
            // Returns the packet stored just above under the same provider name; RecsOut echoes
            // Count, so 5 in gives 5 out.
            Assert.Equal(new byte[] { 1, 2, 3 }, this.client.AS_GetRecords("clientes", 5, out recsOut, 0, "select", ref param, ref ownerData));
            Assert.Equal(5, recsOut);
            // Contains rather than Equal, because the provider store is static and other tests add
            // names such as "reconexion" and "params".
            Assert.Contains("clientes", ((string)this.client.AS_GetProviderNames()).Split(','));
            Assert.Equal(new byte[] { 1, 2, 3 }, this.client.AS_GetParams("clientes", ref ownerData));
            Assert.Equal("fila", this.client.AS_RowRequest("clientes", "fila", 1, ref ownerData));
            Assert.Equal(4, this.client.AS_DataRequest("clientes", new object[] { 4, 5 }));
            this.client.AS_Execute("clientes", "delete", ref param, ref ownerData);
            Assert.Equal("delete", param);
        }

        [Fact]
        public void Generic()
        {
            this.LogIn();
            object dataOut;
            Assert.Equal(2, this.client.Generic(new object[] { "a", 3 }, out dataOut));
            Assert.Equal(new object[] { "a", 3 }, dataOut);
        }

        [Fact]
        public void BuscarPathProgramaArreglo()
        {
            this.LogIn();
            object dataOut;
            this.client.BuscarPathProgramaArreglo(new object[] { "prog" }, "params", "tipo", "codigo", out dataOut);
            Assert.Equal(new object[] { "prog", "params", "tipo", "codigo" }, dataOut);
        }

        [Fact]
        public void GenerarRMT()
        {
            this.LogIn();
            Assert.Equal(3, this.client.GenerarRMT(new object[] { 1, 2, 3 }));
        }

        [Fact]
        public void EjecutarSQL()
        {
            this.LogIn();
            object dataOut;
            string error;
            Assert.Equal(1, this.client.EjecutarSQL(new object[] { "insert" }, out dataOut, out error));
            Assert.Equal(new object[] { "insert" }, dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void BuscarFechaServidor()
        {
            this.LogIn();
            Assert.InRange(this.client.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void AsignaEmpresaAndActualizarSalidas()
        {
            this.LogIn();
            this.client.AsignaEmpresa(new object[] { "empresa" });
            this.client.ActualizarSalidas("programa");
        }

        [Fact]
        public void ReconnectsAfterLostSession()
        {
            this.LogIn();
            int errorCount, recsOut;
            object ownerData = null, param = DBNull.Value;
            this.client.AS_ApplyUpdates("reconexion", new byte[] { 7, 8 }, -1, out errorCount, ref ownerData);
            this.RestartServer();
            Assert.Equal(new byte[] { 7, 8 }, this.client.AS_GetRecords("reconexion", 2, out recsOut, 0, "", ref param, ref ownerData));
            this.RestartServer();
            object dataOut;
            string error;
            Assert.Equal(2, this.client.EjecutarSQL(new object[] { "update", 1 }, out dataOut, out error));
            Assert.Equal(new object[] { "update", 1 }, dataOut);
        }

        [Fact]
        public void DisposeClosesTheChannel()
        {
            this.LogIn();
            this.client.Dispose();
            // Once disposed, the client does not reconnect; the call fails with COMException.
            Assert.Throws<COMException>(() => this.client.GenerarRMT(new object[] { 1 }));
        }

        [Fact]
        public void GetRecordsSendsAnyParamsAndClearsThem()
        {
            this.LogIn();
            int errorCount, recsOut;
            object ownerData = null, param = DBNull.Value;
            this.client.AS_ApplyUpdates("params", new byte[] { 9 }, -1, out errorCount, ref ownerData);
            Assert.Equal(new byte[] { 9 }, this.client.AS_GetRecords("params", 1, out recsOut, 0, null, ref param, ref ownerData));
            Assert.Equal("", param);
            param = 5;
            this.client.AS_GetRecords("params", 1, out recsOut, 0, "", ref param, ref ownerData);
            Assert.Equal("", param);
        }

        [Fact]
        public void DBNullIsSentAsEmptyStringAndNonArraysAreRefused()
        {
            this.LogIn();
            object dataOut;
            Assert.Equal("", this.client.AS_DataRequest("datos", DBNull.Value));
            Assert.Equal(1, this.client.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, dataOut);
            // Both casts stand before their try, so the cast error reaches the caller as it is.
            Assert.Throws<InvalidCastException>(() => this.client.AS_DataRequest("datos", 1));
            Assert.Throws<InvalidCastException>(() => this.client.Generic(1, out dataOut));
        }

        [Fact]
        public void ServerFaultsAndBadLoginComeBackAsCOMException()
        {
            this.client.Set_Appserver("localhost", Port.ToString());
            Assert.Equal("No hay sesión: ingrese primero con ProgramLogin", Assert.Throws<COMException>(() => this.client.GenerarRMT(new object[] { 1 })).Message);
            object dataOut;
            string txtError;
            // Login data given as a plain string instead of an object array comes back as
            // COMException, unlike the casts in AS_DataRequest and Generic.
            Assert.Throws<COMException>(() => this.client.ProgramLogin("usuario", out dataOut, out txtError));
            this.LogIn();
            Assert.Equal("Falta el código de programa", Assert.Throws<COMException>(() => this.client.ActualizarSalidas("")).Message);
        }
    }
}
