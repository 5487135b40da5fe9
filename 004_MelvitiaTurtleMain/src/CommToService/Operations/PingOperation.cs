using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations
{
    /// <summary>
    /// Asks the device to answer; the response carries its serial number.
    /// </summary>
    internal class PingOperation : Operation
    {
        public PingOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.Ping, 10)
        {
            requestData = null;
        }
    }
}
