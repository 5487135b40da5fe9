/*
 * Defines the LoRa sensor enter-service-mode operation as a LoraSensor_EnterToServiceMode
 * operation with 30 passed to the base. The caller's request data carries the mode. The flash
 * monitor and switch-off operations derive from this class, each with a fixed mode.
 */
using System.ServiceModel;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;
using LoraSensorEnterServiceModeRequestData = Melvitia.CommService.Common.OperationThreads.LoraSensor.LoraSensorEnterServiceModeRequestData;

namespace Melvitia.Turtle.Main.CommToService.Operations.LoraSensor
{
    /// <summary>
    /// Operation for entry to specified service mode.
    /// </summary>
    internal class EnterToServiceOperation : Operation
    {
        public EnterToServiceOperation(DeviceViewModel deviceVM, LoraSensorEnterServiceModeRequestData aRequestData) : base(deviceVM, OpType.LoraSensor_EnterToServiceMode, 30)
        {
            requestData = aRequestData;
        }
    }
}
