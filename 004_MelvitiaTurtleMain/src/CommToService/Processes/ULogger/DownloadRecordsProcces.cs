/*
 * Downloads the logger's recorded data once per run through DownloadRecordsOperation. The
 * operation's progress percentages are relayed to the process's own ProgressPercentEvent
 * listeners, with the process as sender. An error from the operation sets StopByError.
 */
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;
using Melvitia.Turtle.Main.CommToService.Operations.ULogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    /// <summary>
    /// Download records process
    /// </summary>
    public class DownloadRecordsProcces : CommonProcess, IRecordProcess, IProgressPercentProcess
    {
        #region Events

        /// <summary>
        /// Progress percent event
        /// </summary>
        public event Operation.ProgressPercentEventHandler ProgressPercentEvent;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uLoggerVM"></param>
        public DownloadRecordsProcces(ULoggerViewModel uLoggerVM) : base(uLoggerVM) { }
        #endregion

        #region Work function

        /// <summary>
        /// Work function
        /// </summary>
        protected override void Work()
        {
            // A stop requested before Work begins skips the download entirely.
            if (!IsStopping)
            {
                DownloadRecords();
            }
        }
        #endregion

        #region Downloaders

        /// <summary>
        /// Downloads data memory
        /// </summary>
        private void DownloadRecords()
        {
            ActualOperation = new DownloadRecordsOperation(deviceVM);
            // Subscribed before Start so progress raised during the run is forwarded.
            ActualOperation.ProgressPercentEvent += ActualizeProgress;
            ActualOperation.Start();

            if (ActualOperation.IsError)
            {
                StopByError = true;
            }
            // Detached after the run, so this process's listeners stop hearing from that operation
            // instance.
            ActualOperation.ProgressPercentEvent -= ActualizeProgress;
        }

        /// <summary>
        /// Actualize progress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ActualizeProgress(object sender, Operation.ProgressPercentEventArgs e)
        {
            // Listeners are optional; with none attached, progress is simply dropped.
            if (ProgressPercentEvent != null)
            {
                ProgressPercentEvent(this, e);
            }
        }
        #endregion
    }
}
