/*
 * Creates an EnterService operation for a device view model, storing its
 * SgxSensorEnterServiceModeRequestData payload as given in the inherited requestData field.
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations.SgxSensor
{
    class EnterToServiceOperation : Operation
    {
        public EnterToServiceOperation(DeviceViewModel deviceVM, SgxSensorEnterServiceModeRequestData aRequestData)
            : base(deviceVM, OpType.EnterService, 30)
        {
            this.requestData = aRequestData;
        }
    }
}
