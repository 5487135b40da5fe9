/*
 * Writes the configuration given through SetWriteConfData. StartWriteConfigurationEvent fires
 * first, then OperationProcess.Work creates and runs the operation.
 */
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SgxSensor;

namespace Melvitia.Turtle.Main.CommToService.Processes.SgxSensor
{
    /// <summary>
    /// Writes the SGX sensor's configuration (SgxSensorWriteConfRequestData).
    /// </summary>
    class WriteConfigurationProcess : WriteConfigurationOperationProcess
    {
        public WriteConfigurationProcess(SgxSensorViewModel sgxSensorViewModel) : base(sgxSensorViewModel)
        {
        }

        protected override Operation CreateOperation()
        {
            // SetWriteConfData must come before Start. A wrongly typed request makes the cast
            // throw; Run turns that into StopByError and StoppedEvent.
            return new Operations.SgxSensor.WriteConfigurationOperation(deviceVM, (SgxSensorWriteConfRequestData)WriteConfData);
        }
    }
}
