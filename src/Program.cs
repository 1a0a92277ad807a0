using System;
using System.Runtime.Remoting;
using System.Threading;

namespace ALSALIO.SyndicManage.BLL
{
    /// <summary>
    /// Starts the server: registers SyndicManage and its channel as App.config's
    /// system.runtime.remoting section says, then serves until the process is stopped.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            RemotingConfiguration.Configure(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, false);
            Console.WriteLine("SyndicManage is serving.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
