/*
 * Sends one request to the logger to clear the counters of the channels chosen by a bit mask. The
 * mask is either given by the caller or covers eight channels. Work fills the request with the
 * clear-counters switch and runs a ClearCounterAndMinMaxValuesOperation. It sets StopByError when
 * that operation reports an error.
 */
using System.Collections;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.CommToService.Operations.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    /// <summary>
    /// Clear counter proces
    /// </summary>
    internal class ClearCounterProcces : CommonProcess
    {
        #region Private fields

        /// <summary>
        /// Clear all channels bit mask
        /// </summary>
        private BitArray channelsMask;
        #endregion
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uLoggerViewModel"></param>
        public ClearCounterProcces(ULoggerViewModel uLoggerViewModel) : base(uLoggerViewModel)
        {
            // Eight bits, indexes 0 to 7, are all set, so all eight of those channel positions are
            // cleared.
            channelsMask = new BitArray(8, true);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uLoggerViewModel"></param>
        /// <param name="channels"></param>
        public ClearCounterProcces(ULoggerViewModel uLoggerViewModel, BitArray channels) : base(uLoggerViewModel)
        {
            // The caller's BitArray is stored by reference, and its bit count is passed on as
            // given.
            channelsMask = channels;
        }
        #endregion
        #region Work function

        /// <summary>
        /// Work function
        /// </summary>
        protected override void Work()
        {
            ULoggerClearCounterAndMinMaxValuesRequestData requestData = new ULoggerClearCounterAndMinMaxValuesRequestData
            {
                Switch = ULoggerClearCounterAndMinMaxSwitchEnum.ClearCounters,
                ChannelsMask = channelsMask
            };

            // Uses the same operation as the min/max clear; only Switch differs.
            ActualOperation = new ClearCounterAndMinMaxValuesOperation(ULoggerVM, requestData);
            ActualOperation.Start();

            if (ActualOperation.IsError)
            {
                StopByError = true;
            }
        }
        #endregion
    }
}
