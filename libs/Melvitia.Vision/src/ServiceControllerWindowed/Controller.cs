using System;
using System.ServiceProcess;

namespace Melvitia.ServiceControllerWindowed
{
    /// <summary>
    /// Starts and stops a Windows service and waits until it has.
    /// </summary>
    public static class Controller
    {
        #region Constants
        private static readonly TimeSpan TIMEOUT = TimeSpan.FromSeconds(30);
        #endregion

        /// <summary>
        /// What to do with the service.
        /// </summary>
        public enum ActionEnum
        {
            Start,
            Stop,
            Restart
        }

        #region Methods
        /// <summary>
        /// Does action on the service serviceName; throws when the service doesn't exist, refuses
        /// or doesn't reach its state in time.
        /// </summary>
        public static void DoServiceControllerAction(ActionEnum action, string serviceName)
        {
            using (ServiceController service = new ServiceController(serviceName))
            {
                if (action != ActionEnum.Start && service.Status != ServiceControllerStatus.Stopped)
                {
                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped, TIMEOUT);
                }
                if (action != ActionEnum.Stop && service.Status != ServiceControllerStatus.Running)
                {
                    service.Start();
                    service.WaitForStatus(ServiceControllerStatus.Running, TIMEOUT);
                }
            }
        }
        #endregion
    }
}
