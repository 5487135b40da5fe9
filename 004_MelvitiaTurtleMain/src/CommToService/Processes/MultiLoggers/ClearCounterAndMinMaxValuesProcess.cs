/*
 * Clears either the multilogger's counter or its stored min and max values by filling a
 * MultiloggerClearCounterAndMinMaxValuesRequestData and running a
 * ClearCounterAndMinMaxValuesOperation against the process's view model. The two classes differ in
 * the Switch they set and in what they add. The counter process forwards the operation's percent
 * progress and pauses afterwards, while the min/max process passes a channel mask. Both turn an
 * operation error into StopByError.
 */
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using System.Threading;
using System.Collections;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    /// <summary>
    /// Process for clear counter for multilogger
    /// </summary>
    class ClearCounterProcces : CommonProcess,IProgressPercentProcess
    {
        public ClearCounterProcces(MultiLoggerViewModel multiLoggerViewModel)
            : base(multiLoggerViewModel)
        { }

        public event Operation.ProgressPercentEventHandler ProgressPercentEvent;
        protected override void Work()
        {
            MultiloggerClearCounterAndMinMaxValuesRequestData data =
                new MultiloggerClearCounterAndMinMaxValuesRequestData()
                {
                     Switch = MultiloggerClearCounterAndMinMaxSwitchEnum.ClearCounter
                };

            ActualOperation =  new Operations.MultiLoggers.ClearCounterAndMinMaxValuesOperation(MultiLoggerVM, data);
            // The operation's progress is routed through the handler below, which re-raises it as
            // this process's own ProgressPercentEvent.
            ActualOperation.ProgressPercentEvent += ActualOperation_ProgressPercentEvent;
            ActualOperation.Start();
           
            if (ActualOperation.IsError == true)
            {
                StopByError = true;
            }
            // Holds the worker thread for one second after the operation, whether or not it
            // failed, before Work returns.
            Thread.Sleep(1000);
        }

        void ActualOperation_ProgressPercentEvent(object sender, Operation.ProgressPercentEventArgs e)
        {
            // Without this check, raising the event with no subscribers would throw; the event is
            // re-raised with this process as sender instead of the operation.
            if (ProgressPercentEvent != null)
            {
                ProgressPercentEvent(this, e);
            }
        }
    }

    /// <summary>
    /// Process for clear min and max values for multilogger
    /// </summary>
    class ClearAllMinMaxValuesProcces : CommonProcess
    {
        private BitArray clearMinMaxChannelsMask;
        public ClearAllMinMaxValuesProcces(MultiLoggerViewModel multiLoggerViewModel, BitArray channels)
            : base(multiLoggerViewModel)
        {
            // The BitArray reference is kept, not copied, so changes the caller makes before Work
            // runs are what the request carries.
            clearMinMaxChannelsMask = channels;

        }

        protected override void Work()
        {

            var data = new MultiloggerClearCounterAndMinMaxValuesRequestData()
            {
                Switch = MultiloggerClearCounterAndMinMaxSwitchEnum.ClearMinMax,
                ClearMinMaxChannelsMask = clearMinMaxChannelsMask
            };

            ActualOperation = new Operations.MultiLoggers.ClearCounterAndMinMaxValuesOperation(MultiLoggerVM, data);
            ActualOperation.Start();
            if (ActualOperation.IsError == true)
            {
                StopByError = true;
            }
        }
    }
}
