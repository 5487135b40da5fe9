using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers
{
    /// <summary>
    /// Operation that switches the multilogger to its service mode.
    /// </summary>
    internal class EnterServiceModeOperation : Operation
    {
        public EnterServiceModeOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.EnterService, 30)
        {
            requestData = null;
        }
    }
}
