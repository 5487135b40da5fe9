/*
 * Reads a ULogger configuration through one ReadConfigurationOperation and re-raises that
 * operation's progress percentages as this process's own events. The request is either a default
 * ULoggerReadConfRequestData or one supplied by the caller. An operation error sets StopByError.
 */
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    class ReadConfigurationProcess : CommonProcess, IReadConfProcess, IProgressPercentProcess, IProcessWithReadConfiguratioOp
    {
        ULoggerReadConfRequestData requestData;
        public ReadConfigurationProcess(ULoggerViewModel aRSLoggerViewModel) : base(aRSLoggerViewModel)
        {
            requestData = new ULoggerReadConfRequestData();
        }
        public ReadConfigurationProcess(ULoggerViewModel aRSLoggerViewModel, ULoggerReadConfRequestData reqData) : base(aRSLoggerViewModel)
        {
            requestData = reqData;
        }

        protected override void Work()
        {
            ActualOperation = new ReadConfigurationOperation(deviceVM, requestData);
            // The handler is attached only while Start runs and detached afterwards, so the
            // finished operation no longer calls into this process. Start is used synchronously
            // here: its error state is checked right after it returns.
            ActualOperation.ProgressPercentEvent += ActualOperation_ProgressPercentEvent;
            ActualOperation.Start();
            if (ActualOperation.IsError) StopByError = true;
            ActualOperation.ProgressPercentEvent -= ActualOperation_ProgressPercentEvent;
        }

        private void ActualOperation_ProgressPercentEvent(object sender, Operation.ProgressPercentEventArgs e)
        {
            // Re-raises the event with this process as sender and passes the operation's
            // percentage arguments unchanged.
            if (ProgressPercentEvent != null)
            {
                ProgressPercentEvent.Invoke(this, e);
            }
        }

        public event Operation.ProgressPercentEventHandler ProgressPercentEvent;
    }
}
