/*
 * Checks a ULogger device and gathers its current state into one completion result. Work sends a
 * ping only when the view model has no serial number or is not connected, and then reads the
 * device states unless a stop was requested. Both steps write into the shared completedData field.
 * The ping creates it and stores the reported serial number on the view model. The state read then
 * attaches the state data, or creates completedData from the state's own ping data when the ping
 * was skipped. GetCompletedEventArgs returns that field, which stays null when neither step filled
 * it.
 */
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;
using System;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    public class PingProcess : CommonProcess, IPingProcess
    {
        /// <summary>
        /// Shared between the two steps of Work. StartCommunication may create it, and
        /// GetDeviceState either fills it or creates it from the state data.
        /// </summary>
        private PingProcessCompletedEventArg completedData;

        public PingProcess(ULoggerViewModel aULoggerViewModel) : base(aULoggerViewModel) { }

        protected override void Work()
        {
            StartCommunication();
            if (!IsStopping)
            {
                GetDeviceState();
            }
        }

        private void StartCommunication()
        {

            // The ping runs only for a device that has no known serial number or is not connected.
            // An already identified, connected device skips straight to the state read, and
            // completedData stays null until that read.
            if (deviceVM.SerialNumber == null || deviceVM.IsConnect == false)
            {
                if (!IsStopping)
                {
                    ActualOperation = new PingOperation(deviceVM);
                    ActualOperation.Start();
                    if (!ActualOperation.IsError)
                    {
                        // An operation that reports neither an error nor done leaves completedData
                        // unset and does not flag StopByError, so Work still goes on to the state
                        // read.
                        if (ActualOperation.IsDone)
                        {
                            if (ActualOperation.ResultData is ULoggerPingResponseData)
                            {
                                ULoggerPingResponseData pingReadBackResponseData = (ActualOperation.ResultData as ULoggerPingResponseData);

                                deviceVM.SerialNumber = pingReadBackResponseData.SerialNumber;
                                if (deviceVM.SerialNumber != pingReadBackResponseData.SerialNumber)
                                {
                                    StopByError = true;
                                }
                                // The completion result starts from the ping data. GetDeviceState
                                // later adds the device states to it.
                                completedData = new PingProcessCompletedEventArg(pingReadBackResponseData);
                            }
                            else
                            {
                                // A result of the wrong type counts as a process error carrying
                                // the actual type name, and the state read is skipped because
                                // StopByError makes IsStopping true.
                                processError = new ArgumentException("Expect CommService.Common.OperationThreads.ULogger.ULoggerPingResponseData but data are " + ActualOperation.ResultData.GetType()?.ToString());
                                StopByError = true;
                            }
                        }
                    }
                    else
                    {
                        StopByError = true;
                    }
                }
            }
        }

        private void GetDeviceState()
        {
            // Unlike the ping, this operation starts before any IsStopping check. Only the
            // handling of its result is skipped when a stop was requested.
            ActualOperation = new DeviceStateOperation(deviceVM);
            ActualOperation.Start();
            if (!IsStopping)
            {
                if (!ActualOperation.IsError)
                {
                    if (ActualOperation.IsDone)
                    {
                        ULoggerReadCurrentDevStatesResponseData devStates = (ActualOperation.ResultData as ULoggerReadCurrentDevStatesResponseData);

                        // Reached when the ping was skipped or did not complete. The completion
                        // result is then built from the ping data carried inside the device
                        // states.
                        if (completedData == null)
                        {
                            ULoggerPingResponseData aPingResponseData = devStates.PingResponseData;
                            completedData = new PingProcessCompletedEventArg(aPingResponseData);
                        }

                        // The setter also replaces ULoggerPingResponseData with the state's ping
                        // data, so the newest reading wins over the earlier ping response.
                        completedData.ULoggerReadCurrentDevStatesResponseData = devStates;
                        // Base-typed consumers reading ResponseData see the device states rather
                        // than the ping response that the constructor passed in.
                        completedData.ResponseData = devStates;
                    }
                }
                else
                {
                    StopByError = true;
                }
            }
        }

        public override ProcessCompletedEventArgs GetCompletedEventArgs()
        {
            return completedData;
        }

        /// <summary>
        /// Holds both the ping data and the device-state data. Setting the state data keeps the
        /// ping property in step with it.
        /// </summary>
        public class PingProcessCompletedEventArg : ProcessCompletedEventArgs
        {
            public ULoggerPingResponseData ULoggerPingResponseData { get; private set; }

            private ULoggerReadCurrentDevStatesResponseData uLoggerReadCurrentDevStatesResponseData;
            public ULoggerReadCurrentDevStatesResponseData ULoggerReadCurrentDevStatesResponseData
            {
                get { return uLoggerReadCurrentDevStatesResponseData; }
                set
                {
                    uLoggerReadCurrentDevStatesResponseData = value;
                    ULoggerPingResponseData = value.PingResponseData;
                }
            }
            public PingProcessCompletedEventArg(ULoggerPingResponseData responseData) : base(responseData)
            {
                ULoggerPingResponseData = responseData;
            }
        }
    }
}
