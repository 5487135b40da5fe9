using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations.SgxSensor
{
    /// <summary>
    /// Restarts the SGX sensor, which leaves its service mode.
    /// </summary>
    class ResetOperation : EnterToServiceOperation
    {
        public ResetOperation(DeviceViewModel deviceVM)
            : base(deviceVM, new SgxSensorEnterServiceModeRequestData { Mode = SgxSensorEnterServiceModeEnum.Reset })
        {
        }
    }
}
