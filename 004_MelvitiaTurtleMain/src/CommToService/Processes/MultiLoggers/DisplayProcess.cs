using System;
using System.Threading;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Display.Models;
using Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    /// <summary>
    /// Reads the multilogger's measured data every refresh interval while someone listens, and
    /// hands each reading to the listeners with the configuration that decodes it.
    /// </summary>
    internal class DisplayProcess : CommonProcess, IDisplayProcess
    {
        #region Variables
        private readonly object lockerListeners = new object();
        private EventHandler<DisplayProcessEventArgs> listeners;
        private volatile bool isGetValueNow;
        #endregion

        #region Properties
        /// <summary>The configuration of the last reading.</summary>
        public ConfigurationWithConfNumber Configuration { get; set; }

        public DeviceDisplaySettingsModel DisplaySettings { get; set; }

        public bool HasListeners { get { return listeners != null; } }
        #endregion

        #region Constructors
        public DisplayProcess(MultiLoggerViewModel multiLoggerViewModel) : base(multiLoggerViewModel) { }
        #endregion

        #region Methods
        /// <summary>Cuts the wait short: the next reading is taken at once.</summary>
        public void GetValueNow()
        {
            isGetValueNow = true;
        }

        /// <summary>Starts reading where the device is connected, with its display settings.</summary>
        public override void Start()
        {
            if (deviceVM is IDisplayDevice && deviceVM.IsConnect)
            {
                DisplaySettings = ((IDisplayDevice)deviceVM).CommonDisplaySettingsModel.DeviceDisplaySettingsModel;
                base.Start();
            }
        }

        protected override void Work()
        {
            int disconnected = 0;
            while (!IsStopping)
            {
                if (!deviceVM.IsConnect)
                {
                    // About 2 s without a connection end the process with an error.
                    if (++disconnected > 20)
                    {
                        processError = new Exception(StrLocal.ExcDisplayProcess);
                        StopByError = true;
                    }
                    else
                        Thread.Sleep(100);
                    continue;
                }
                disconnected = 0;

                ConfigurationMultiLogger configuration = ReadConfigurationFirst();
                if (configuration == null)
                    continue;
                ActualOperation = new DisplayOperation(deviceVM);
                ActualOperation.Start();
                if (ActualOperation.IsError)
                {
                    deviceVM.IsConnect = false;
                    StopByError = true;
                }
                else if (ActualOperation.IsDone)
                {
                    Configuration = configuration;
                    listeners?.Invoke(this, new MultiloggerDisplayProcessEventArgs
                    {
                        Configuration = configuration,
                        CurrentMeasuredData = ActualOperation.ResultData as MultiloggerReadCurrentMeasuredDataResponseData,
                        CurrentMeasuredPCTime = DateTime.Now
                    });
                    isGetValueNow = false;
                }

                for (double time = 0.1; time < DisplaySettings.SharedSettings.Refresh && !IsStopping && !isGetValueNow; time += 0.01)
                    Thread.Sleep(10);
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// A new reading; the first listener starts the process (or starts it again while it
        /// stops), the last one leaving stops it.
        /// </summary>
        public event EventHandler<DisplayProcessEventArgs> NewDisplayDataEvent
        {
            add
            {
                lock (lockerListeners)
                {
                    if (!IsRunning || IsStopping)
                        Start();
                    listeners += value;
                }
            }
            remove
            {
                lock (lockerListeners)
                {
                    if (listeners == null)
                        return;
                    listeners -= value;
                    if (listeners == null)
                        Stop();
                }
            }
        }
        #endregion
    }
}
