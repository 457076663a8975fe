/*
 * Entry point that passes a single Principal instance to ServiceBase.Run, which hosts it for the
 * service control manager.
 */
using System.ServiceProcess;

namespace MonitorEnvioSolmeVik
{
    static class Program
    {
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new Principal()
            };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
