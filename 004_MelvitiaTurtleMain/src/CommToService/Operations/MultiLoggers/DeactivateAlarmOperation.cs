/*
 * Defines deactivating one or all multilogger alarms as a DeactivateAlarms operation. It passes 10
 * to the base and stores the caller's request data unchanged in requestData.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;
using MultiloggerDeactAlarmsRequestData = Melvitia.CommService.Common.OperationThreads.Multilogger.MultiloggerDeactAlarmsRequestData;

namespace Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers
{
    /// <summary>
    /// Operation for Deactivate one or all alarms.
    /// </summary>
    internal class DeactivateAlarmOperation : Operation
    {
        public DeactivateAlarmOperation(DeviceViewModel deviceVM, MultiloggerDeactAlarmsRequestData requestData) : base(deviceVM, OpType.DeactivateAlarms, 10)
        {
            this.requestData = requestData;
        }

    }
}
