/*
 * Enters the multilogger's service mode through one operation, then keeps IsServiceMode true on
 * the view model while the process's thread checks IsStopping every 100 ms; Stop or an error
 * clears the flag again.
 */
using System.Threading;
using Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    /// <summary>
    /// Switches the multilogger to its service mode and holds it there (IsServiceMode) until the
    /// process is stopped.
    /// </summary>
    internal class EnterServiceModeProcess : CommonProcess
    {
        public EnterServiceModeProcess(MultiLoggerViewModel multiLoggerViewModel) : base(multiLoggerViewModel) { }

        protected override void Work()
        {
            ActualOperation = new EnterServiceModeOperation(deviceVM);
            ActualOperation.Start();
            if (!ActualOperation.IsDone)
            {
                // A failed operation sets StopByError; an operation that is neither done nor in
                // error leaves it false.
                StopByError = ActualOperation.IsError;
                return;
            }

            MultiLoggerVM.IsServiceMode = true;
            while (!IsStopping)
                Thread.Sleep(100);
            MultiLoggerVM.IsServiceMode = false;
        }
    }
}
