using System;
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
        const int Port = 8631;
        ServiceHost host = AppServer.Program.Host(Port);
        KNmIcgra client = new KNmIcgra();

        public void Dispose()
        {
            this.client.Dispose();
            this.host.Abort();
        }

        [Fact]
        public void ConnectAndLogIn()
        {
            this.client.Set_Appserver("localhost", Port.ToString());
            object data_out;
            string txtError;
            Assert.Equal(0, this.client.ProgramLogin(new object[] { "usuario" }, out data_out, out txtError));
            Assert.Equal("usuario", ((object[])data_out)[0]);
            Assert.Equal(1, this.client.ProgramLogin(new object[] { "" }, out data_out, out txtError));
            Assert.Equal("Falta el usuario", txtError);
        }
    }
}
