using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers
{
    /// <summary>
    /// Operation that reads when the channels reached their minimum and maximum values.
    /// </summary>
    internal class ReadMinMaxTimeMarksOperation : Operation
    {
        public ReadMinMaxTimeMarksOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.ReadMinMaxTimeMarks, 10)
        {
            requestData = null;
        }
    }
}
