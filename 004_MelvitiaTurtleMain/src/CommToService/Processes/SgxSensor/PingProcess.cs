using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SgxSensor;

namespace Melvitia.Turtle.Main.CommToService.Processes.SgxSensor
{
    /// <summary>
    /// Pings the SGX sensor: its serial number, service mode and customer ident.
    /// </summary>
    class PingProcess : OperationProcess, IPingProcess
    {
        public PingProcess(SgxSensorViewModel sgxSensorViewModel) : base(sgxSensorViewModel)
        {
        }

        protected override Operation CreateOperation()
        {
            return new PingOperation(deviceVM);
        }
    }
}
