/*
 * Mutes the multilogger's alarm by sending a MuteAlarm request that carries the configured
 * deactivation PIN. It goes through the same DeactivateAlarmOperation used to clear alarm memory,
 * and an operation error becomes StopByError.
 */
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using Melvitia.CommService.Common.OperationThreads.Multilogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    /// <summary>
    /// Process for mute alarm for multilogger
    /// </summary>
    class MuteAlarmProcess : CommonProcess
    {
        public MuteAlarmProcess(MultiLoggerViewModel multiLoggerViewModel)
            : base(multiLoggerViewModel)
        { }

        protected override void Work()
        {
            // The PIN comes from the configuration, read first where the view model holds none yet.
            ConfigurationMultiLogger configuration = ReadConfigurationFirst();
            // A null configuration ends Work early: no request is sent and StopByError stays as it
            // was.
            if (configuration == null)
                return;
            MultiloggerDeactAlarmsRequestData data = new MultiloggerDeactAlarmsRequestData()
            {
                Switch = MultiloggerDeactAlarmSwitchEnum.MuteAlarm,
                Pin = configuration.DeactPIN
            };

            // The operation gets the view model along with the request data built just above.
            ActualOperation = new Operations.MultiLoggers.DeactivateAlarmOperation(MultiLoggerVM, data);
            ActualOperation.Start();
            if (ActualOperation.IsError == true)
            {
                StopByError = true;
            }
        }
    }
}
