/*
 * Wraps a device view model in an operation of type Display that sends no request data to the base
 * Operation.
 */
using Melvitia.CommService.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers
{
    class DisplayOperation : Operation
    {
        public DisplayOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.Display, 30)
        {
            this.requestData = null;
        }
    }
}
