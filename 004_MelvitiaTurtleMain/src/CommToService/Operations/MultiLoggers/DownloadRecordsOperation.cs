/*
 * Defines the multilogger records download in two forms, both DownloadRecords operations with 30
 * passed to the base.
 */
using Melvitia.ServiceUtils;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.Exceptions;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers
{
    public class DownloadRecordsOperation : Operation
    {
        public DownloadRecordsOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.DownloadRecords, 30)
        {
            requestData = null;
        }

        /// <summary>
        /// With isServiceMode true, the request data is a MultiloggerRequestData with
        /// StartCommSNCheckSkipRequested set. With false it is null, the same as in the
        /// one-argument constructor.
        /// </summary>
        public DownloadRecordsOperation(DeviceViewModel deviceVM, bool isServiceMode) : base(
            deviceVM, OpType.DownloadRecords, 30)
        {
            if (isServiceMode)
            {
                requestData = new MultiloggerRequestData()
                {
                    StartCommSNCheckSkipRequested = true
                };
            }
            else
            {
                requestData = null;
            }
        }
    }
}
