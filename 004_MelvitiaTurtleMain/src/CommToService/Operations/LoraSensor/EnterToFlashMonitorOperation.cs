/*
 * Specializes the enter-service-mode operation for one mode. The constructor builds the request
 * data itself with Mode set to LoraSensorFWMonitor, so callers pass only the device view model.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using LoraSensorEnterServiceModeEnum = Melvitia.CommService.Common.OperationThreads.LoraSensor.LoraSensorEnterServiceModeEnum;
using LoraSensorEnterServiceModeRequestData = Melvitia.CommService.Common.OperationThreads.LoraSensor.LoraSensorEnterServiceModeRequestData;

namespace Melvitia.Turtle.Main.CommToService.Operations.LoraSensor
{
    /// <summary>
    /// Operation for switch device to flash monitor mode.
    /// </summary>
    internal class EnterToFlashMonitorOperation : EnterToServiceOperation
    {
        public EnterToFlashMonitorOperation(DeviceViewModel deviceVM) : base(deviceVM, new LoraSensorEnterServiceModeRequestData
        { Mode = LoraSensorEnterServiceModeEnum.LoraSensorFWMonitor })
        {
        }
    }
}
