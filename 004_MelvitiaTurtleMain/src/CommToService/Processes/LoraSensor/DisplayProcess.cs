/*
 * Polls a connected LoRa sensor for current measured data and hands each reading to subscribers of
 * NewDisplayDataEvent. The subscriber list drives the process's lifetime: adding a listener starts
 * the process if it is not running, and removing the last one stops it. Work runs one
 * DisplayOperation per cycle and then waits for the Refresh time from DisplaySettings. GetValueNow
 * cuts that wait short. An operation error marks the device disconnected and sets StopByError.
 */
using System;
using System.Threading;
using Melvitia.CommService.Common.OperationThreads.LoraSensor;
using Melvitia.Configuration.Types;
using Melvitia.Display.Models;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.LoraSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.LoraSensor;

namespace Melvitia.Turtle.Main.CommToService.Processes.LoraSensor
{
    class DisplayProcess : Process, IDisplayProcess
    {
        public ConfigurationWithConfNumber Configuration { get; set; }

        public DeviceDisplaySettingsModel DisplaySettings { get; set; }

        /// <summary>
        /// true if any objects are subscrited to event NewDisplayDataEvent
        /// </summary>
        public bool HasListeners
        {
            get
            {
                return this.newDisplayDataEvent != null;
            }
        }

        /// <summary>
        /// Event with display data
        /// </summary>
        private event EventHandler<DisplayProcessEventArgs> newDisplayDataEvent;
        /// <summary>
        /// Both accessors take the same lock, so a start or stop triggered by one subscriber cannot
        /// interleave with another subscriber being added or removed.
        /// </summary>
        public event EventHandler<DisplayProcessEventArgs> NewDisplayDataEvent
        {
            add
            {
                lock (this.lockerNewDisplayDataEvent)
                {
                    // Tries to start when the Work loop is not running or is stopping. The
                    // overridden Start below does nothing unless the device is connected and is an
                    // IDisplayDevice. The handler is added either way.
                    if (!isRunning || IsStopping)
                    {
                        Start();
                    }

                    newDisplayDataEvent += value;
                    if (newDisplayDataEvent != null)
                    {
                        LoggingProcessState(string.Format(Resources.StrLocal.FmtMainLoggingDisplayProcessAddListener, newDisplayDataEvent.GetInvocationList().Length), LogTypeEnum.Debug);
                    }
                }
            }
            remove
            {
                lock (this.lockerNewDisplayDataEvent)
                {
                    if (newDisplayDataEvent != null)
                    {
                        // Comparing counts before and after means removing a handler that was
                        // never added logs nothing and changes nothing, for example 2 before and 2
                        // after.
                        int intOld = newDisplayDataEvent.GetInvocationList().Length;
                        newDisplayDataEvent -= value;
                        int intNew = newDisplayDataEvent != null ? newDisplayDataEvent.GetInvocationList().Length : 0;
                        if (intOld != intNew)
                        {
                            LoggingProcessState(string.Format(Resources.StrLocal.FmtMainLoggingDisplayProcessRemoveListener, intNew), LogTypeEnum.Debug);
                        }
                        if (newDisplayDataEvent == null)
                        {
                            Stop();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Set by GetValueNow to end the current wait early; cleared only after a finished reading
        /// has been delivered.
        /// </summary>
        private bool isGetValueNow;
        private bool isRunning;
        private object lockerNewDisplayDataEvent;


        public DisplayProcess(LoraSensorViewModel loraSensorVM)
            : base(loraSensorVM)
        {
            isGetValueNow = false;
            isRunning = false;
            this.lockerNewDisplayDataEvent = new object();
        }

        protected override void Work()
        {
            LoggingProcessState("Start", LogTypeEnum.Message);

            isRunning = true;
            Int32 intRetryCounter = 0;

            while (!IsStopping)
            {
                if (DeviceVM.IsConnect)
                {
                    intRetryCounter = 0;

                    ActualOperation = new Melvitia.Turtle.Main.CommToService.Operations.LoraSensor.DisplayOperation(this.deviceVM);
                    ActualOperation.Start();
                    if (!ActualOperation.IsError)
                    {
                        if (ActualOperation.IsDone)
                        {
                            // The delegate is copied to a local so that a listener removed on
                            // another thread between the null check and the call cannot leave a
                            // null to invoke.
                            EventHandler<DisplayProcessEventArgs> handler = newDisplayDataEvent;
                            if (handler != null)
                            {
                                handler.Invoke(this, new DisplayProcessEventArgs()
                                {
                                    CurrentMeasuredData = ActualOperation.ResultData as LoraSensorReadCurrentMeasuredDataResponseData,
                                    CurrentMeasuredPCTime = DateTime.Now
                                });
                            }

                            // When the operation is not done, the flag stays set, so
                            // WaitToNextCycle returns at once and the next cycle polls again
                            // immediately.
                            this.isGetValueNow = false;
                        }
                    }
                    else
                    {
                        deviceVM.IsConnect = false;
                        StopByError = true;
                    }

                    WaitToNextCycle();
                }
                else
                {
                    intRetryCounter++;
                    // A connected pass resets the counter, so only consecutive disconnected passes
                    // count. Each one sleeps 100 ms, and the 21st, about 2 s in, sets StopByError
                    // and stores the exception in processError.
                    if (intRetryCounter > 20)
                    {
                        StopByError = true;
                        processError = new Exception(Resources.StrLocal.ExcDisplayProcess);
                    }
                    else
                    {
                        Thread.Sleep(100);
                    }
                }
            }

            isRunning = false;
        }

        /// <summary>
        /// Start the proccess
        /// </summary>
        public override void Start()
        {
            // DisplaySettings is taken from the device on each start, so WaitToNextCycle uses the
            // current Refresh value.
            if (DeviceVM is IDisplayDevice && DeviceVM.IsConnect)
            {
                DisplaySettings = (DeviceVM as IDisplayDevice).CommonDisplaySettingsModel.DeviceDisplaySettingsModel;
                base.Start();
            }
        }

        private void WaitToNextCycle()
        {
            // Each 10 ms sleep adds 0.01, so Refresh is counted in seconds, and the wait ends 0.1
            // short of it. For example, Refresh 1.0 gives about 90 sleeps, roughly 0.9 s, and
            // Refresh 0.1 or less gives no wait. A stop or GetValueNow ends the wait early.
            for (double dblSleepTime = 0; DisplaySettings.SharedSettings.Refresh - 0.1 > dblSleepTime && !IsStopping && !isGetValueNow; dblSleepTime += 0.01)
            {
                Thread.Sleep(10);
            }
        }

        public void GetValueNow()
        {
            this.isGetValueNow = true;
        }
    }
}
