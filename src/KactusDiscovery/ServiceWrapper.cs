namespace KactusDiscovery
{
    /// <summary>
    ///Crea el canal WCF hacia el servicio valueB del servidor de aplicaciones valueA (host:puerto).
    ///</summary>
    public class ServiceWrapper<T>
    {
        /// <summary>
        ///Canal abierto hacia el servicio.
        ///</summary>
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            System.ServiceModel.ChannelFactory<T> factory = new System.ServiceModel.ChannelFactory<T>(
                new System.ServiceModel.NetTcpBinding(System.ServiceModel.SecurityMode.None),
                new System.ServiceModel.EndpointAddress("net.tcp://" + valueA + "/" + valueB));
            Channel = factory.CreateChannel();
        }
    }
}
