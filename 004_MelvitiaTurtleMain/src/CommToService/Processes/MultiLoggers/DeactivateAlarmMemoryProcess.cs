/*
 * Deactivates the multilogger's alarm memory. It gets the deactivation PIN from the multilogger
 * configuration, sends a DeactAlarmMemory request through DeactivateAlarmOperation and turns an
 * operation error into StopByError.
 */
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using Melvitia.CommService.Common.OperationThreads.Multilogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    /// <summary>
    /// Process for deactivate alarm memory for multilogger
    /// </summary>
    class DeactivateAlarmMemoryProcess : CommonProcess
    {
        public DeactivateAlarmMemoryProcess(MultiLoggerViewModel multiLoggerViewModel)
            : base(multiLoggerViewModel)
        { }

        protected override void Work()
        {
            // The PIN comes from the configuration, read first where the view model holds none yet.
            ConfigurationMultiLogger configuration = ReadConfigurationFirst();
            // With no configuration, Work ends here without running the operation and without
            // setting StopByError.
            if (configuration == null)
                return;
            // Only the Switch differs from the mute-alarm request; both carry the configured
            // DeactPIN.
            MultiloggerDeactAlarmsRequestData data = new MultiloggerDeactAlarmsRequestData()
            {
                Switch = MultiloggerDeactAlarmSwitchEnum.DeactAlarmMemory,
                Pin = configuration.DeactPIN
            };

            ActualOperation = new Operations.MultiLoggers.DeactivateAlarmOperation(MultiLoggerVM, data);
            ActualOperation.Start();
            if (ActualOperation.IsError == true)
            {
                StopByError = true;
            }
        }
    }
}
