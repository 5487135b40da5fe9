/*
 * Keeps a ULogger device's live readings flowing to subscribers of NewDisplayDataEvent. Adding a
 * listener starts the loop if it is not running, and removing the last one stops it. Work loops
 * until stopping: it reads and decodes the device configuration, then repeatedly downloads current
 * measured data and compares its configuration number with the stored configuration. When they
 * match it raises the event with both, and a mismatch triggers a configuration reload. Between
 * cycles it waits for the display refresh time, which GetValueNow cuts short, and failed
 * operations mark the device disconnected and set StopByError.
 */
using System;
using System.Threading;

using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;
using Melvitia.ServiceUtils;
using Melvitia.ServiceUtils.EventHandlers;
using Melvitia.Display.Models;
using Melvitia.Turtle.Main.CommToService.Operations.ULogger;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.ULogger;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    /// <summary>
    /// Process optaining current measured data and configuration from device.
    /// By changing common configuration asyncronously informs GUI to decode old current measured data.
    /// </summary>
    internal class DisplayProcess : CommonProcess, IDisplayProcess
    {
        #region Properties

        /// <summary>
        /// Last configuration is stored in this (needed for decoding CMD)
        /// </summary>
        public ConfigurationWithConfNumber Configuration { get; set; }

        /// <summary>
        /// Device display settings
        /// </summary>
        public DeviceDisplaySettingsModel DisplaySettings { get; set; }
        #endregion

        #region Private fields

        /// <summary>
        /// Current measured data
        /// </summary>
        private ULoggerReadCurrentMeasuredDataResponseData currentMeasuredData;

        /// <summary>
        /// Need to reset wait time and to download CMD
        /// </summary>
        private bool isGetValueNow;

        /// <summary>
        /// Is process running?
        /// </summary>
        private bool isRunning;

        #region Locker

        /// <summary>
        /// Locks event newDisplayDataEvent
        /// </summary>
        private readonly object lockerNewDisplayDataEvent;
        #endregion
        #endregion

        #region Events

        /// <summary>
        /// HasListeners property
        /// </summary>
        public bool HasListeners { get { return newDisplayDataEvent != null; } }
        /// <summary>
        /// Backing delegate for NewDisplayDataEvent; HasListeners and DecodeAndViewData read it
        /// directly, and null means no subscribers.
        /// </summary>
        private event EventHandler<DisplayProcessEventArgs> newDisplayDataEvent;

        #region Event NewDisplayDataEvent

        /// <summary>
        /// New display data event
        /// </summary>
        public event EventHandler<DisplayProcessEventArgs> NewDisplayDataEvent
        {
            // Starts the loop when it is not running or is winding down, then subscribes, all
            // under lockerNewDisplayDataEvent, which serialises this accessor with remove.
            add
            {
                lock (lockerNewDisplayDataEvent)
                {
                    if (!isRunning ||
                        IsStopping)
                    {
                        // Start does nothing unless the device is a display device and connected,
                        // so the handler may be added while the loop stays idle; a later
                        // subscription tries again.
                        Start();
                    }
                    newDisplayDataEvent += value;

                    if (newDisplayDataEvent != null)
                    {
                        LoggingProcessState(string.Format(Resources.StrLocal.FmtMainLoggingDisplayProcessAddListener,
                                                          newDisplayDataEvent.GetInvocationList().Length), LogTypeEnum.Debug);
                    }
                }
            }
            remove
            {
                lock (lockerNewDisplayDataEvent)
                {
                    if (newDisplayDataEvent != null)
                    {
                        // Invocation-list lengths before and after removal are compared, so
                        // removing a handler that was never subscribed is not logged.
                        int oldCount = newDisplayDataEvent.GetInvocationList().Length;
                        newDisplayDataEvent -= value;
                        int count = (newDisplayDataEvent != null ? newDisplayDataEvent.GetInvocationList().Length : 0);
                        if (oldCount != count)
                        {
                            LoggingProcessState(
                                string.Format(Resources.StrLocal.FmtMainLoggingDisplayProcessRemoveListener, count), LogTypeEnum.Debug);
                        }

                        // Removing the last listener stops the process; a remove while no handler
                        // is attached does nothing.
                        if (newDisplayDataEvent == null)
                        {
                            Stop();
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor:
        /// sets default values
        /// </summary>
        /// <param name="deviceVM"></param>
        public DisplayProcess(ULoggerViewModel deviceVM) : base(deviceVM)
        {
            isGetValueNow = false;
            isRunning = false;
            lockerNewDisplayDataEvent = new object();
        }
        #endregion

        #region Functions

        #region Public functions

        /// <summary>
        /// Get new measured values and decode it
        /// </summary>
        public void GetValueNow()
        {
            // Only raises a flag. WaitToNextCycle sees it within about 10 ms and ends its wait,
            // and Work clears it after the next decoded reading.
            isGetValueNow = true;
        }

        /// <summary>
        /// Start thread
        /// </summary>
        public override void Start()
        {
            // DisplaySettings is refreshed from the view model on each successful start because
            // WaitToNextCycle reads its refresh time; otherwise the call is ignored.
            if (DeviceVM is IDisplayDevice &&
                DeviceVM.IsConnect)
            {
                //Actuslize display settings
                DisplaySettings = ((IDisplayDevice)DeviceVM).CommonDisplaySettingsModel.DeviceDisplaySettingsModel;

                //Start thread
                base.Start();
            }
        }
        #endregion

        #region Work function

        /// <summary>
        /// Running thread
        /// </summary>
        protected override void Work()
        {
            LoggingProcessState("Start", LogTypeEnum.General);

            isRunning = true;

            // Counts consecutive passes that find the device switched on but disconnected; it is
            // reset whenever a connected pass outside service mode runs.
            int countErrors = 0;

            while (!IsStopping)
            {
                if (ULoggerVM.IsSwitchedOn)
                {
                    if (DeviceVM.IsConnect)
                    {
                        if (ULoggerVM.IsServiceMode)
                        {
                            // In service mode nothing is read; the loop polls once a second.
                            Thread.Sleep(1000);
                        }
                        else
                        {
                            countErrors = 0;

                            // While Configuration is null a pass only reads configuration, since
                            // readings cannot be decoded without it.
                            if (Configuration != null)
                            {
                                if (!IsStopping)
                                {
                                    DownloadMeasuredData();
                                }

                                // Byte 5 of the measured data carries the device's configuration
                                // number; if it differs from the stored one the readings cannot be
                                // decoded with it, so configuration is reloaded first.
                                // currentMeasuredData is non-null only after a successful
                                // download; until then the download is simply retried.
                                if (!IsStopping && currentMeasuredData != null && Configuration.ConfNumber == currentMeasuredData.Data[5])
                                {
                                    if (!IsStopping)
                                    {
                                        DecodeAndViewData();
                                    }

                                    // Cleared only after a matched reading has been raised, so a
                                    // GetValueNow request survives a configuration reload.
                                    isGetValueNow = false;

                                    if (!IsStopping)
                                    {
                                        WaitToNextCycle();
                                    }
                                }
                                else if (!IsStopping && currentMeasuredData != null)
                                {
                                    // The configuration numbers differ, so the reading is left
                                    // undelivered and the configuration is fetched again; the next
                                    // pass downloads fresh data to compare.
                                    DownloadConfiguration();
                                }
                            }
                            else if (!IsStopping)
                            {
                                DownloadConfiguration();
                            }
                        }
                    }
                    else
                    {
                        countErrors++;
                        // Stops waiting for the connection after 21 disconnected passes, about 2
                        // seconds of 100 ms sleeps, and reports ExcDisplayProcess as the process
                        // error.
                        if (countErrors > 20)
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
                else
                {
                    // A switched-off device is polled once a second without touching countErrors.
                    Thread.Sleep(1000);
                }
            }
            // Cleared on exit so the next added listener calls Start again.
            isRunning = false;
        }
        #endregion

        #region Downloaders

        /// <summary>
        /// Downloads configuration from device
        /// </summary>
        private void DownloadConfiguration()
        {
            Thread.Sleep(10);
            // The waiting panel is shown only when a configuration GUI exists and is not in edit
            // mode; DecodeAndViewData removes it again.
            if (DeviceVM.ConfigurationGUIController != null && !DeviceVM.ConfigurationGUIController.MainViewModel.IsEditMode)
            {
                deviceVM.SetWaitingPnl(Helpers.GetGroupOfDesktopItemType.ConfigurationAndDisplayTypes(), Resources.StrLocal.FixMainConfigGettingData);
            }

            ActualOperation = new ReadConfigurationOperation(deviceVM, new ULoggerReadConfRequestData());
            ActualOperation.Start();

            if (!ActualOperation.IsError)
            {
                if (ActualOperation.IsDone)
                {
                    ConfigurationBuilderULogger builder = new ConfigurationBuilderULogger(DeviceVM.LogErrorEventHandler, ConfigurationBuilderULogger.ConfId_WhoEncodedEnum.Device);

                    ULoggerReadConfResponseData resultData = ActualOperation.ResultData as ULoggerReadConfResponseData;
                    ConfigurationULogger configuration = new ConfigurationULogger();

                    ConfigurationBuilderError error;
                    builder.Decode(resultData.ConfData, 0, configuration, resultData.RtcBasic.DtDevice, resultData.RtcBasic.DtCommService,
                        resultData.RtcBasic.LowVoltageDetect, DeviceVM.DeviceInfoData.Firmware, out error);
                    // The device's configuration number is stored with the configuration so Work
                    // can compare it with byte 5 of each reading.
                    configuration.ConfNumber = resultData.NConf;

                    Configuration = configuration;
                }
            }
            else
            {
                // A failed read marks the device disconnected. A read that neither fails nor
                // finishes leaves Configuration unchanged, so Work retries it.
                ActualOperation.DeviceVM.IsConnect = false;
                StopByError = true;
            }
        }

        /// <summary>
        /// Download current measured data from device
        /// </summary>
        private void DownloadMeasuredData()
        {
            ActualOperation = new DisplayOperation(deviceVM);
            ActualOperation.Start();

            if (!ActualOperation.IsError)
            {
                if (ActualOperation.IsDone)
                {
                    // Kept across passes; a failed or unfinished download leaves the previous
                    // reading in place.
                    currentMeasuredData = ActualOperation.ResultData as ULoggerReadCurrentMeasuredDataResponseData;
                }
            }
            else
            {
                ActualOperation.DeviceVM.IsConnect = false;
                StopByError = true;
            }
        }
        #endregion
        #region Decode and view

        /// <summary>
        /// Gets time stamp and decodes rest of current measured data, update forms
        /// </summary>
        private void DecodeAndViewData()
        {
            deviceVM.RemoveWaitingPnl();

            if (newDisplayDataEvent != null)
            {
                // The cast to ConfigurationULogger gives null if Configuration holds another type.
                // The PC time is taken when the event is raised, not when the data was read.
                newDisplayDataEvent.Invoke(this, new ULoggerDisplayProcessEventArgs()
                    {
                        Configuration = Configuration as ConfigurationULogger,
                        CurrentMeasuredData = currentMeasuredData,
                        CurrentMeasuredPCTime = DateTime.Now
                    });
            }
        }
        #endregion

        #region Wait to next cycle
        /// <summary>
        /// Waits time from configuration: refresh time
        /// </summary>
        private void WaitToNextCycle()
        {
            // time advances 0.01 per 10 ms sleep, so Refresh counts in seconds. With Refresh 2.0
            // the loop runs while time < 1.9, about 190 sleeps or 1.9 s, and ends early on stop or
            // GetValueNow; a Refresh of 0.1 or less skips the wait.
            for (Double time = 0;
                time < DisplaySettings.SharedSettings.Refresh-0.1
                && !IsStopping
                && !isGetValueNow;
                time += 0.01)
            {
                Thread.Sleep(10);
            }
        }
        #endregion
        #endregion
    }
}
