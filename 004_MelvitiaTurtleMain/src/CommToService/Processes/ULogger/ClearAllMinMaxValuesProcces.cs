/*
 * Sends one request to the logger to clear the minimum and maximum values on the channels chosen
 * by a bit mask. Work builds the request with the clear-min-max switch and runs a
 * ClearCounterAndMinMaxValuesOperation for it. It sets StopByError when that operation reports an
 * error.
 */
using System.Collections;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.CommToService.Operations.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    /// <summary>
    /// Clear all min and max values process
    /// </summary>
    internal class ClearAllMinMaxValuesProcces : CommonProcess
    {
        #region Private fields

        /// <summary>
        /// Clear min and max channels bit mask
        /// </summary>
        private BitArray clearMinMaxChannelsMask;
        #endregion
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uLoggerViewModel"></param>
        /// <param name="channels"></param>
        public ClearAllMinMaxValuesProcces(ULoggerViewModel uLoggerViewModel, BitArray channels)
            : base(uLoggerViewModel)
        {
            // The caller's BitArray instance is kept, not copied, so changes made to it before
            // Work runs are the ones sent.
            clearMinMaxChannelsMask = channels;
        }
        #endregion

        #region Work function

        /// <summary>
        /// Work fuction
        /// </summary>
        protected override void Work()
        {
            ULoggerClearCounterAndMinMaxValuesRequestData requestData = new ULoggerClearCounterAndMinMaxValuesRequestData
            {
                Switch = ULoggerClearCounterAndMinMaxSwitchEnum.ClearMinMax,
                ChannelsMask = clearMinMaxChannelsMask
            };
            ActualOperation = new ClearCounterAndMinMaxValuesOperation(ULoggerVM, requestData);
            ActualOperation.Start();

            // Only the operation's error flag is examined; no result data is read back.
            if (ActualOperation.IsError)
            {
                StopByError = true;
            }
        }
        #endregion
    }
}
