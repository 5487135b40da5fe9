/*
 * Defines the Commeter records download as a DownloadRecords operation with 30 passed to the base.
 * It sends no request data.
 */
using Melvitia.CommService.Common;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;


namespace Melvitia.Turtle.Main.CommToService.Operations.Commeter
{
    public class DownloadRecordsOperation : Operation
    {
        public DownloadRecordsOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.DownloadRecords, 30)
        {
            requestData = null;
        }
    }
}
