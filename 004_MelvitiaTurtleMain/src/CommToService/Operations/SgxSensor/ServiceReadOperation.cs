/*
 * Creates a ServiceRead operation for a device view model, storing its
 * SgxSensorServiceReadRequestData payload as given in the inherited requestData field.
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations.SgxSensor
{
    class ServiceReadOperation : Operation
    {
        public ServiceReadOperation(DeviceViewModel deviceVM, SgxSensorServiceReadRequestData aRequestData)
            : base(deviceVM, OpType.ServiceRead, 30)
        {
            this.requestData = aRequestData;
        }
    }
}
