/*
 * Reads a LoRa sensor's EEPROM with one service read at a fixed address. GetCompletedEventArgs
 * then re-labels the result: it copies the read bytes into a
 * LoraSensorReadEEPROMDigiSondResponseData, which completion handlers receive in place of the
 * plain service read response.
 */
using Melvitia.CommService.Common.OperationThreads.LoraSensor;
using Melvitia.Turtle.Main.CommToService.Operations.LoraSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.LoraSensor;

namespace Melvitia.Turtle.Main.CommToService.Processes.LoraSensor
{
    class ReadEEPROMDigiSondProcess : CommonProcess
    {
        public ReadEEPROMDigiSondProcess(LoraSensorViewModel deviceViewModel)
            : base(deviceViewModel)
        {
        }

        protected override void Work()
        {
            var req = new LoraSensorServiceReadRequestData
            {
                Address = 0x8C000000//EEPROM Address
            };

            this.ActualOperation = new ServiceReadOperation(DeviceVM, req);
            this.ActualOperation.Start();

            if (this.ActualOperation.IsError)
            {
                this.StopByError = true;
            }
        }

        public override ProcessCompletedEventArgs GetCompletedEventArgs()
        {
            var completedArgs = base.GetCompletedEventArgs();
            // Only the Data bytes are copied from the base result, which must be a
            // LoraSensorServiceReadResponseData for this copy to succeed.
            var responseData = new LoraSensorReadEEPROMDigiSondResponseData();
            ((LoraSensorServiceReadResponseData)responseData).Data = (completedArgs.ResponseData as LoraSensorServiceReadResponseData).Data;
            completedArgs.ResponseData = responseData;
            return completedArgs;
        }
    }
}
