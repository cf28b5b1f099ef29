// Stand-in del servidor de aplicaciones: abre el servicio IKNmPAnteWCF en net.tcp://localhost:PUERTO/SERVICIO.
namespace AppServer
{
    public static class Program
    {
        /// <summary>
        ///Abre el host del servicio en el puerto y con el nombre dados.
        ///</summary>
        public static System.ServiceModel.ServiceHost Start(int port, string service)
        {
            System.ServiceModel.ServiceHost host = new System.ServiceModel.ServiceHost(typeof(KNmPAnteWCF));
            // Mono deja abiertas a la vez tantas sesiones como el menor de estos límites (10 y 16 por omisión).
            host.Description.Behaviors.Add(new System.ServiceModel.Description.ServiceThrottlingBehavior { MaxConcurrentSessions = 100, MaxConcurrentCalls = 100 });
            host.AddServiceEndpoint(typeof(KNmPAnteBD.ServiceReference.IKNmPAnteWCF),
                new System.ServiceModel.NetTcpBinding(System.ServiceModel.SecurityMode.None),
                "net.tcp://localhost:" + port + "/" + service);
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            System.ServiceModel.ServiceHost host = Start(System.Int32.Parse(args[0]), args[1]);
            System.Console.WriteLine("Escuchando en " + host.Description.Endpoints[0].Address);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
