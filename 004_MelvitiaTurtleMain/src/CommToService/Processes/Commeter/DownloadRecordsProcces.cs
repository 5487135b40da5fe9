/*
 * Runs one download of records from a Commeter device. Work starts a DownloadRecordsOperation on
 * the shared deviceVM and passes its percent progress on to this process's ProgressPercentEvent,
 * with this process as the sender. The process is marked as stopped by error when the operation
 * reports an error.
 */
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.Commeter;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Commeter;

namespace Melvitia.Turtle.Main.CommToService.Processes.Commeter
{
    /// <summary>
    /// Class DownloadRecordsProcces is a realization of Process for download data from commeter
    /// </summary>
    public class DownloadRecordsProcces : CommonProcess, IRecordProcess, IProgressPercentProcess
    {
        public event Operation.ProgressPercentEventHandler ProgressPercentEvent;

        public DownloadRecordsProcces(CommeterVM commeterVM)
            : base(commeterVM)
        {
        }

        /// <summary>
        /// Work load proccess is abstraction for work. Give command to device.
        /// </summary>
        protected override void Work()
        {
            // When IsStopping is already true, Work returns without contacting the device.
            if (!IsStopping)
            {
                DownloadRecords();
            }
        }

        private void DownloadRecords()
        {
            ActualOperation = new DownloadRecordsOperation(deviceVM);
            ActualOperation.ProgressPercentEvent += new Operation.ProgressPercentEventHandler(ActualizeProgress);
            ActualOperation.Start();

            // IsError is read right after Start returns, so this check sees the result of this
            // run.
            if (ActualOperation.IsError)
            {
                StopByError = true;
            }

            // Removing with a new delegate works because delegate equality compares target and
            // method. This detaches the handler from the finished operation.
            ActualOperation.ProgressPercentEvent -= new Operation.ProgressPercentEventHandler(ActualizeProgress);
        }

        private void ActualizeProgress(object sender, Operation.ProgressPercentEventArgs e)
        {
            if (ProgressPercentEvent != null)
            {
                ProgressPercentEvent.Invoke(this, e);
            }
        }
    }
}
