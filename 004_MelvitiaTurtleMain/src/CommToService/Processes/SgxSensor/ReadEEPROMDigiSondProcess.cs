/*
 * Runs one ServiceReadOperation at a fixed address. When the process ends without a stop or error,
 * it repackages the read bytes so CompletedEvent subscribers receive
 * SgxSensorReadEEPROMDigiSondResponseData instead of the raw service-read response.
 */
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.SgxSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SgxSensor;

namespace Melvitia.Turtle.Main.CommToService.Processes.SgxSensor
{
    /// <summary>
    /// Reads the service page of the probe's EEPROM and gives it as the probe's data
    /// (SgxSensorReadEEPROMDigiSondResponseData).
    /// </summary>
    class ReadEEPROMDigiSondProcess : OperationProcess
    {
        public ReadEEPROMDigiSondProcess(SgxSensorViewModel sgxSensorViewModel) : base(sgxSensorViewModel)
        {
        }

        protected override Operation CreateOperation()
        {
            return new ServiceReadOperation(deviceVM, new SgxSensorServiceReadRequestData { Address = 0x8C000000 }); // the EEPROM
        }

        /// <summary>
        /// Run calls this only on the success path, after Work has returned, so ActualOperation is
        /// the finished service read.
        /// </summary>
        public override ProcessCompletedEventArgs GetCompletedEventArgs()
        {
            ProcessCompletedEventArgs completedArgs = base.GetCompletedEventArgs();
            // The result is cast to SgxSensorServiceReadResponseData. Only its Data is carried
            // over into the new response; the rest of it is dropped.
            completedArgs.ResponseData = new SgxSensorReadEEPROMDigiSondResponseData { Data = ((SgxSensorServiceReadResponseData)completedArgs.ResponseData).Data };
            return completedArgs;
        }
    }
}
