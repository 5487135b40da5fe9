using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.Commeter
{
    /// <summary>
    /// Operation for enter or exit to service mode.
    /// </summary>
    internal class DeviceStateOperation : Operation
    {
        /// <summary>
        /// Enters or leaves service mode; no request data, so the direction is not set here.
        /// </summary>
        public DeviceStateOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.ChangeOfState, 10)
        {
            requestData = null;
        }
    }
}
