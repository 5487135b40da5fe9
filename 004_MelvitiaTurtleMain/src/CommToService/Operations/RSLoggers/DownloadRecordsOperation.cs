/*
 * Creates a ReadRecords operation for a device view model, passing 30 to the base.
 */
using Melvitia.CommService.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations.RSLoggers
{
    public class DownloadRecordsOperation : Operation
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public DownloadRecordsOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.ReadRecords, 30)
        {
            // No request data is needed for this operation type, so requestData is left null.
            this.requestData = null;
        }
    }
}
