/*
 * Writes a caller-built control request to the logger. The constructor stores the request data,
 * and Work passes it unchanged to SetSpecialRegistryOperation, setting StopByError when that
 * operation reports an error.
 */
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.CommToService.Operations.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    /// <summary>
    /// Set special registry process
    /// </summary>
    internal class SetSpecialRegistryProcess : CommonProcess
    {
        #region Private fields

        /// <summary>
        /// Special registry request data
        /// </summary>
        private ULoggerControlDeviceRequestData requestData;
        #endregion
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uLoggerViewModel"></param>
        /// <param name="aRequestData"></param>
        public SetSpecialRegistryProcess(ULoggerViewModel uLoggerViewModel, ULoggerControlDeviceRequestData aRequestData)
            : base(uLoggerViewModel)
        {
            // Stored by reference and not checked, so a null request reaches the operation as
            // null.
            requestData = aRequestData;
        }
        #endregion

        #region Control functions
        /// <summary>
        /// Work function
        /// </summary>
        protected override void Work()
        {
            ActualOperation = new SetSpecialRegistryOperation(ULoggerVM, requestData);
            ActualOperation.Start();

            // Only the error flag is examined; a successful run leaves no result on the process.
            if (ActualOperation.IsError)
            {
                StopByError = true;
            }
        }
        #endregion
    }
}
