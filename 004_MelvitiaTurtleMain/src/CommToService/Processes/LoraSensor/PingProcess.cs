/*
 * Pings a LoRa sensor once and copies the serial number from the reply into the device view model.
 * An operation error sets StopByError. A result that is not LoraSensorPingResponseData also sets
 * StopByError and stores an ArgumentException naming the received type in processError.
 */
using System;
using Melvitia.CommService.Common.OperationThreads.LoraSensor;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.LoraSensor;

namespace Melvitia.Turtle.Main.CommToService.Processes.LoraSensor
{
    class PingProcess : CommonProcess, IPingProcess
    {
        public PingProcess(LoraSensorViewModel LoraSensorViewModel)
            : base(LoraSensorViewModel)
        {
        }

        /// <summary>
        /// Implementation of work for iteration
        /// Execute to command
        /// </summary>
        protected override void Work()
        {
            // deviceVM is the view model passed to the constructor through CommonProcess.
            ActualOperation = new PingOperation(this.deviceVM);
            ActualOperation.Start();

            if (ActualOperation.IsError)
            {
                StopByError = true;
                return;
            }

            // If the operation neither reported an error nor finished, Work returns without
            // touching the view model or the error state.
            if (ActualOperation.IsDone)
            {
                if (ActualOperation.ResultData is LoraSensorPingResponseData)
                {
                    LoraSensorPingResponseData loraSensorPingResponse = ActualOperation.ResultData as LoraSensorPingResponseData;

                    //Set serial number to view model
                    deviceVM.SerialNumber = loraSensorPingResponse.SerialNumber;

                    if (deviceVM.SerialNumber != loraSensorPingResponse.SerialNumber)
                    {
                        StopByError = true;
                        return;
                    }
                }
                else
                {
                    processError = new ArgumentException("Expect CommService.Common.OperationThreads.LoraSensor.LoraSensorPingResponseData but data are " + ActualOperation.ResultData.GetType());
                    StopByError = true;
                }
            }
        }
    }
}
