/*
 * Puts the multilogger's supply registers into sleep mode through a
 * SetSupplyRegistersToSleepModeOperation that needs only the view model; an operation error
 * becomes StopByError.
 */
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    /// <summary>
    /// Proccess for set supply registers for multilogger
    /// </summary>
    class SetSupplyRegistersToSleepModeProcess : CommonProcess
    {
        public SetSupplyRegistersToSleepModeProcess(MultiLoggerViewModel multiLoggerViewModel)
            : base(multiLoggerViewModel)
        { }

        protected override void Work()
        {
            ActualOperation = new Operations.MultiLoggers.SetSupplyRegistersToSleepModeOperation(MultiLoggerVM);
            ActualOperation.Start();
            // A run without error leaves StopByError untouched rather than resetting it to false.
            if (ActualOperation.IsError == true)
            {
                StopByError = true;
            }
        }
    }
}
