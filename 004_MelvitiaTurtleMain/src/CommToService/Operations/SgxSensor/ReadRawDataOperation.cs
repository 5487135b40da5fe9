/*
 * Creates a ReadRaw operation for a device view model; this operation type carries no request
 * data, so requestData is null.
 */
using Melvitia.CommService.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations.SgxSensor
{
    class ReadRawDataOperation : Operation
    {
        public ReadRawDataOperation(DeviceViewModel deviceVM)
            : base(deviceVM, OpType.ReadRaw, 30)
        {
            this.requestData = null;
        }
    }
}
