using System.ServiceProcess;

namespace TimecheckReportSchedular
{
    static class Program
    {
        /// <summary>
        /// The service's start: the service manager (mono-service here) runs EmailSchedular.
        /// </summary>
        static void Main()
        {
            ServiceBase.Run(new EmailSchedular());
        }
    }
}
