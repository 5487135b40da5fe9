/*
 * Powers the sensor off through the enter-service-mode operation. The constructor builds request
 * data with Mode set to LoraSensorSwitchOff, so switching off goes out as that operation type with
 * that mode.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using LoraSensorEnterServiceModeEnum = Melvitia.CommService.Common.OperationThreads.LoraSensor.LoraSensorEnterServiceModeEnum;
using LoraSensorEnterServiceModeRequestData = Melvitia.CommService.Common.OperationThreads.LoraSensor.LoraSensorEnterServiceModeRequestData;

namespace Melvitia.Turtle.Main.CommToService.Operations.LoraSensor
{
    /// <summary>
    /// Operation for sensor power off.
    /// </summary>
    internal class SwitchOffOperation : EnterToServiceOperation
    {
        public SwitchOffOperation(DeviceViewModel deviceVM) : base(deviceVM, new LoraSensorEnterServiceModeRequestData
        { Mode = LoraSensorEnterServiceModeEnum.LoraSensorSwitchOff })
        {

        }
    }

}
