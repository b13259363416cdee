using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Abre un canal cliente WCF del contrato T hacia el servidor de aplicaciones,
    /// sobre net.tcp, que da la sesión que el contrato requiere
    /// </summary>
    public class ServiceWrapper<T>
    {
        /// <summary>
        /// servidor es el nombre del servidor de aplicaciones, puerto su puerto TCP
        /// </summary>
        public ServiceWrapper(string servidor, string puerto)
        {
            NetTcpBinding binding = new NetTcpBinding();
            EndpointAddress address = new EndpointAddress("net.tcp://" + servidor + ":" + puerto + "/" + typeof(T).Name);
            this.Channel = new ChannelFactory<T>(binding, address).CreateChannel();
        }
        /// <summary>
        /// Canal hacia el servidor, también IClientChannel
        /// </summary>
        public T Channel { get; private set; }
    }
}
