using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations
{
    /// <summary>
    /// Reads the current states of the device (with its ping data).
    /// </summary>
    internal class DeviceStateOperation : Operation
    {
        public DeviceStateOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.ChangeOfState, 10)
        {
            requestData = null;
        }
    }
}
