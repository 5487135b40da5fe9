using System;
using System.Collections.Generic;
using System.Linq;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.Models.Diagnostic;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService
{
    /// <summary>
    /// Owns the connection to the communication service and the running processes of each device.
    /// </summary>
    public class CommWithSerManager
    {
        #region Variables
        private static volatile CommWithSerManager instance;
        private static readonly object oLock = new object();

        private readonly Dictionary<DeviceViewModel, List<Process>> processes = new Dictionary<DeviceViewModel, List<Process>>();
        #endregion

        #region Properties
        public static CommWithSerManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (oLock)
                    {
                        if (instance == null)
                            instance = new CommWithSerManager();
                    }
                }
                return instance;
            }
        }

        /// <summary>Start was called and Stop not yet.</summary>
        public bool IsStarted { get; private set; }

        /// <summary>Failures of the communication with the service (the diagnostics show them).</summary>
        public DevCommExceptionCounterModel DevCommExcCounter { get; } = new DevCommExceptionCounterModel();

        /// <summary>Operations that the service ended with an error or cancelled unasked.</summary>
        public OperationExceptionCounterModel OperationExcCounter { get; } = new OperationExceptionCounterModel();

        /// <summary>How many processes run now, of every device.</summary>
        public int ProcessCount
        {
            get { return GetProcesses(null, typeof(Process)).Count; }
        }
        #endregion

        #region Constructors
        private CommWithSerManager()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Opens the connection to the service.
        /// </summary>
        public void Start()
        {
            IsStarted = true;
            try
            {
                CommSerClientSingleton.Client.Open();
            }
            catch (Exception ex)
            {
                // The service may start later; each operation connects again.
                CommSerClientSingleton.Disconnect();
                FileLog.Instance.Append(LogTypeEnum.Error, new Exceptions.ExcExplorer(ex).FullDebug);
            }
        }

        /// <summary>
        /// Stops every running process and closes the connection to the service.
        /// </summary>
        public void Stop()
        {
            IsStarted = false;
            foreach (Process process in GetProcesses(null, typeof(Process)))
                process.Stop();
            CommSerClientSingleton.Disconnect();
        }

        /// <summary>
        /// A process of the device of the given type (class or interface) is running.
        /// </summary>
        public bool HasProcess(DeviceViewModel device, Type type)
        {
            return GetProcesses(device, type).Count > 0;
        }

        /// <summary>
        /// Stops the device's running processes of the given type (class or interface).
        /// </summary>
        public void StopProcess(DeviceViewModel device, Type type)
        {
            foreach (Process process in GetProcesses(device, type))
                process.Stop();
        }

        internal void AddProcess(Process process)
        {
            lock (processes)
            {
                List<Process> list;
                if (!processes.TryGetValue(process.DeviceVM, out list))
                {
                    list = new List<Process>();
                    processes.Add(process.DeviceVM, list);
                }
                if (!list.Contains(process))
                    list.Add(process);
            }
        }

        internal void RemoveProcess(Process process)
        {
            lock (processes)
            {
                List<Process> list;
                if (processes.TryGetValue(process.DeviceVM, out list))
                {
                    list.Remove(process);
                    if (list.Count == 0)
                        processes.Remove(process.DeviceVM);
                }
            }
        }

        /// <summary>The running processes of the device (of every device for null) of the type.</summary>
        private List<Process> GetProcesses(DeviceViewModel device, Type type)
        {
            lock (processes)
            {
                return processes.Where(w => device == null || w.Key == device)
                                .SelectMany(w => w.Value)
                                .Where(w => type.IsInstanceOfType(w))
                                .ToList();
            }
        }
        #endregion
    }
}
