// Stand-in for the WCF application server behind IAppServerService: starts AppServerService
// on net.tcp at the port given (8523 by default) and serves until the process is ended.
using System;
using System.ServiceModel;
using System.Threading;
using KNmIcgraBD.ServiceReference;

namespace AppServer
{
    public static class Program
    {
        /// <summary>
        /// Abre el servicio en net.tcp://localhost:{port}/IAppServerService
        /// </summary>
        public static ServiceHost Host(int port)
        {
            ServiceHost host = new ServiceHost(typeof(AppServerService));
            host.AddServiceEndpoint(typeof(IAppServerService), new NetTcpBinding(), "net.tcp://localhost:" + port + "/IAppServerService");
            host.Open();
            return host;
        }
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8523;
            ServiceHost host = Host(port);
            Console.WriteLine("Escuchando en " + host.Description.Endpoints[0].Address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
