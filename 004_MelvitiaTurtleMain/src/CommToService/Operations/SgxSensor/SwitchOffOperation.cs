/*
 * Builds the SGX sensor's switch-off request: the service-mode entry operation, given a request
 * whose Mode is SwitchOff.
 */
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations.SgxSensor
{
    /// <summary>
    /// Switches the SGX sensor off.
    /// </summary>
    class SwitchOffOperation : EnterToServiceOperation
    {
        /// <summary>
        /// Differs from ResetOperation only in the Mode it sets.
        /// </summary>
        public SwitchOffOperation(DeviceViewModel deviceVM)
            : base(deviceVM, new SgxSensorEnterServiceModeRequestData { Mode = SgxSensorEnterServiceModeEnum.SwitchOff })
        {
        }
    }
}
