/*
 * Asks the multilogger to send its test emails by running a SendTestEmailsOperatoin that takes
 * only the view model, with no request data; an operation error sets StopByError.
 */
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    /// <summary>
    /// Process for send test emails for multilogger
    /// </summary>
    class SendTestEmailsProcess : CommonProcess
    {
        
        public SendTestEmailsProcess(MultiLoggerViewModel multiLoggerViewModel)
            : base(multiLoggerViewModel)
        { }

        protected override void Work()
        {
            ActualOperation = new SendTestEmailsOperatoin(MultiLoggerVM);
            ActualOperation.Start();
            // The error flag is read only after Start returns; if it is not set, StopByError is
            // left as it was.
            if (ActualOperation.IsError == true)
            {
                StopByError = true;
            }
        }
    }
}
