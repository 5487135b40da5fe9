/*
 * Erases the logger's data memory through EraseDataMemoryOperation and forwards its progress
 * percentages to ProgressPercentEvent with the process as sender. It sets StopByError when the
 * operation reports an error.
 */
using System.Threading;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    /// <summary>
    /// Erase data memory process
    /// </summary>
    internal class EraseDataMemoryProcces : CommonProcess, IProgressPercentProcess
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
        /// <param name="uLoggerViewModel"></param>
        public EraseDataMemoryProcces(ULoggerViewModel uLoggerViewModel) : base(uLoggerViewModel) { }
        #endregion

        #region Work function

        /// <summary>
        /// Work function
        /// </summary>
        protected override void Work()
        {
            ActualOperation = new EraseDataMemoryOperation(deviceVM);
            // Attached before Start so progress raised during the erase reaches listeners; a new
            // operation is created on each Work call.
            ActualOperation.ProgressPercentEvent += (sender, e) =>
            {
                if (ProgressPercentEvent != null)
                {
                    ProgressPercentEvent(this, e);
                }
            };
            ActualOperation.Start();

            if (ActualOperation.IsError)
            {
                StopByError = true;
            }
            // Work holds one more second after the operation, whether it failed or not, before
            // returning.
            Thread.Sleep(1000);
        }
        #endregion
    }
}
