using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SgxSensor;

namespace Melvitia.Turtle.Main.CommToService.Processes.SgxSensor
{
    /// <summary>
    /// Base of the SGX sensor's processes that run their own operations.
    /// </summary>
    public abstract class CommonProcess : Process
    {
        protected CommonProcess(SgxSensorViewModel sgxSensorViewModel) : base(sgxSensorViewModel)
        {
        }
    }
}
