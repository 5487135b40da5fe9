using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.MultiloggerProtocol;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using System.Diagnostics;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    /// <summary>
    ///  Represents Process for downloading all records for devices.
    /// </summary>
    public class DownloadRecordsProcces : CommonProcess, IRecordProcess, IProgressPercentProcess
    {
        /// <summary>
        /// When true, the flag is handed unchanged to the download operation, so a download can run
        /// differently for service use without a separate process class.
        /// </summary>
        private bool isServiceMode;

        /// <summary>
        /// Constructor different devices for Download record.
        /// </summary>
        /// <param name="multiLoggerVM"> Model for device with is downloaded records. </param>
        public DownloadRecordsProcces(MultiLoggerViewModel multiLoggerVM) : base(multiLoggerVM)
        {
            isServiceMode = false;
        }

        /// <summary>
        /// Use this overload to choose service mode; the single-argument constructor always leaves
        /// it off.
        /// </summary>
        public DownloadRecordsProcces(MultiLoggerViewModel multiLoggerVM, bool aIsServiceMode) : base(multiLoggerVM)
        {
            isServiceMode = aIsServiceMode;
        }

        /// <summary>
        /// Calling download records for active device.
        /// </summary>
        protected override void Work()
        {
            // A stop requested before the work begins skips the download entirely, so no operation
            // is created and ActualOperation keeps its earlier value.
            if (IsStopping == true)
            {
                return;
            }

            DownloadRecords();
        }

        /// <summary>
        /// Download records for active device.
        /// </summary>
        private void DownloadRecords()
        {
            // A new operation is built on every run, so progress subscribers are attached to this
            // instance only.
            ActualOperation = new DownloadRecordsOperation(deviceVM, isServiceMode);
            ActualOperation.ProgressPercentEvent += ActualizeProgress;
            // Start is expected to return only after the operation finishes, because the error
            // flag is read and the handler is detached right after it.
            ActualOperation.Start();
            
            if (ActualOperation.IsError == true)
            {
                StopByError = true;
            }

            // Detaching the handler keeps a finished operation from still raising progress through
            // this process.
            ActualOperation.ProgressPercentEvent -= ActualizeProgress;
        }

        /// <summary>
        /// Event for notification for percent of process is finished. 
        /// </summary>
        public event Operation.ProgressPercentEventHandler ProgressPercentEvent;

        /// <summary>
        /// Notification for percent of process is finished.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ActualizeProgress(object sender, Operation.ProgressPercentEventArgs e)
        {
            // Progress is re-raised with this process as sender, so listeners see the process
            // rather than the inner operation.
            if (ProgressPercentEvent != null)
            {
                ProgressPercentEvent(this, e);
            }
        }
    }
}
