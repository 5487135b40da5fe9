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
            // The as-cast yields null when the device info is not a ConfigurationMultiLogger, and
            // reading DeactPIN then throws a NullReferenceException.
            MultiloggerDeactAlarmsRequestData data = new MultiloggerDeactAlarmsRequestData()
            {
                Switch = MultiloggerDeactAlarmSwitchEnum.DeactAlarmMemory,
                Pin = (MultiLoggerVM.DeviceInfoData as ConfigurationMultiLogger).DeactPIN
            };

            // The same operation class as muting is used; only the switch value decides that the
            // alarm memory is deactivated.
            ActualOperation = new Operations.MultiLoggers.DeactivateAlarmOperation(MultiLoggerVM, data);
            ActualOperation.Start();
            if (ActualOperation.IsError == true)
            {
                StopByError = true;
            }
        }
    }
}
