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
            // The PIN comes from the stored configuration, so it must have been read from the
            // device before this runs, and a failed cast throws here.
            MultiloggerDeactAlarmsRequestData data = new MultiloggerDeactAlarmsRequestData()
            {
                Switch = MultiloggerDeactAlarmSwitchEnum.MuteAlarm,
                Pin = (MultiLoggerVM.DeviceInfoData as ConfigurationMultiLogger).DeactPIN
            };

            // Muting shares the deactivation operation, and the switch value alone tells it apart
            // from alarm memory deactivation.
            ActualOperation = new Operations.MultiLoggers.DeactivateAlarmOperation(MultiLoggerVM, data);
            ActualOperation.Start();
            if (ActualOperation.IsError == true)
            {
                StopByError = true;
            }
        }
    }
}
