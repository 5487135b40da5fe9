using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.ULogger
{
    /// <summary>
    /// Reads the values a ULogger measures now.
    /// </summary>
    internal class DisplayOperation : Operation
    {
        public DisplayOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.Display, 30)
        {
            requestData = null;
        }
    }
}
