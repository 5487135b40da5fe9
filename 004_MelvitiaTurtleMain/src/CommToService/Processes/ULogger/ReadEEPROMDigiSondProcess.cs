/*
 * Reads one page from the ULogger service memory at a fixed address. GetCompletedEventArgs then
 * rewraps the returned bytes as a DigiSond EEPROM response, so callers receive that type instead
 * of the raw service-read response.
 */
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.CommToService.Operations.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    class ReadEEPROMDigiSondProcess : CommonProcess
    {
        public ReadEEPROMDigiSondProcess(ULoggerViewModel uLoggerViewModel) : base(uLoggerViewModel) { }

        protected override void Work()
        {
            ULoggerServiceReadRequestData requestData = new ULoggerServiceReadRequestData
            {
                Address = 0x8C000000,
                NumPages = 1
            };
            ActualOperation = new ServiceReadOperation(ULoggerVM, requestData);
            ActualOperation.Start();
            if (ActualOperation.IsError) StopByError = true;
        }

        public override ProcessCompletedEventArgs GetCompletedEventArgs()
        {
            ProcessCompletedEventArgs completedEventArgs = base.GetCompletedEventArgs();
            ULoggerReadEEPROMDigiSondResponseData digiSondResponse = new ULoggerReadEEPROMDigiSondResponseData();
            // Expects the base response to be a ULoggerServiceReadResponseData, as Work produces
            // after a finished read. Only the Data bytes are copied into the new response object.
            digiSondResponse.Data = (completedEventArgs.ResponseData as ULoggerServiceReadResponseData).Data;
            completedEventArgs.ResponseData = digiSondResponse;
            return completedEventArgs;
        }
    }
}
