/*
 * One-operation configuration read for the SGX sensor, run by OperationProcess.Work on the
 * process's thread.
 */
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SgxSensor;

namespace Melvitia.Turtle.Main.CommToService.Processes.SgxSensor
{
    /// <summary>
    /// Reads the SGX sensor's configuration with its device information.
    /// </summary>
    class ReadConfigurationProcess : OperationProcess, IReadConfProcess
    {
        public ReadConfigurationProcess(SgxSensorViewModel sgxSensorViewModel) : base(sgxSensorViewModel)
        {
        }

        protected override Operation CreateOperation()
        {
            // Qualified by namespace because Operations.SgxSensor isn't imported here. Unlike the
            // RS logger read, it takes no request data.
            return new Operations.SgxSensor.ReadConfigurationOperation(deviceVM);
        }
    }
}
