/*
 * Creates a ServiceWrite operation for a device view model, storing its
 * SgxSensorServiceWriteRequestData payload as given in the inherited requestData field.
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations.SgxSensor
{
    class ServiceWriteOperation : Operation
    {
        public ServiceWriteOperation(DeviceViewModel deviceVM, SgxSensorServiceWriteRequestData aRequestData)
            : base(deviceVM, OpType.ServiceWrite, 30)
        {
            this.requestData = aRequestData;
        }
    }
}
