using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.ULogger
{
    /// <summary>
    /// Downloads a ULogger's records with its configuration and device information.
    /// </summary>
    internal class DownloadRecordsOperation : Operation
    {
        public DownloadRecordsOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.DownloadRecords, 30)
        {
            requestData = null;
        }
    }
}
